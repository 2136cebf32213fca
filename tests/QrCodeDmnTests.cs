/*
 * Tests the QrCodeDmn singleton against the platform fixture. It checks the local QR-code cache
 * first, then fetching a URL from a named command with CreateCode at 0, then fetching a picture
 * with CreateCode at 1. Each remote test sets CreateCode on the shared SystemParasContainer before
 * it calls, so the mode never depends on test order.
 */
using System;
using System.IO;
using LORVETRO.Domain;
using LORVETRO.Domain.SysPara;
using LORVETRO.Trade.Interface;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Trade.WeChatSer.Entries.RequestEntry;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using Xunit;

namespace LORVETRO.Tests
{
    [Collection("platform")]
    public class QrCodeDmnTests
    {
        private readonly QrCodeDmn qrCodes = QrCodeDmn.Instance;

        [Fact]
        public void CacheKeepsAUrlForItsLifetimeLessAMinute()
        {
            // Kept lifetime is the given seconds less sixty: 7200 gives 7140 seconds, checked
            // below, and 60 gives 0, so "expired" needs a new code at once.
            Assert.True(qrCodes.AddOrUpdateQrcode("fresh", "http://127.0.0.1/q", 7200, DateTime.MinValue));
            Assert.True(qrCodes.AddOrUpdateQrcode("expired", "http://127.0.0.1/q", 60, DateTime.Now));
            // An empty URL is refused with false and still counts as needing a new code.
            Assert.False(qrCodes.AddOrUpdateQrcode("empty", "", 7200, DateTime.Now));
            Assert.False(qrCodes.IsNeedNew("fresh"));
            Assert.Equal(TimeSpan.FromSeconds(7140), qrCodes.GetQrcodeCacheData("fresh").ExpiredTimeSpan);
            Assert.True(qrCodes.IsNeedNew("expired"));
            Assert.True(qrCodes.IsNeedNew("empty"));
            // An empty key returns null, but a null key throws a plain Exception.
            Assert.Null(qrCodes.GetQrcodeCacheData(""));
            Assert.Throws<Exception>(() => qrCodes.IsNeedNew(null));
        }

        [Fact]
        public void RemoteUrlComesFromTheQrCommand()
        {
            // With CreateCode 0 the command's page is returned as a URL with the request fields
            // appended.
            SystemParasContainer.Instance.AddSysPara(RequestParaKey.CreateCode, 0);
            Result<WCOAResult> rsp;
            Assert.True(qrCodes.GetQrcodeUrlFromRemote("ctrateQRCode2", new WeChatCreateQcCodeReq { type = "1", source = "2" }, out rsp));
            // Query fields come in alphabetical order, the MAC is escaped, and unset fields
            // (storeId, update, version) still appear with empty values.
            Assert.Equal("http://127.0.0.1/scan?mac=" + Uri.EscapeDataString(PlatformServer.Mac) + "&source=2&storeId=&type=1&update=&version=", rsp.result.Url);
            Assert.Equal(7200, rsp.result.ExpireSeconds);
            // The seeded type 2 command has an empty page, so the call fails with this message.
            Assert.False(qrCodes.GetQrcodeUrlFromRemote("ctrateQRCode2", new GetMedicalInsuranceParam { type = "2" }, out rsp));
            Assert.Equal("Url 为空", rsp.msg);
            // No type 9 command is seeded, which gives resultCode 1.
            Assert.False(qrCodes.GetQrcodeUrlFromRemote("ctrateQRCode2", new GetMedicalInsuranceConsultParam { type = "9" }, out rsp));
            Assert.Equal(1, rsp.resultCode);
        }

        [Fact]
        public void CreateCodeGivesABase64PictureThatNeverExpires()
        {
            // CreateCode 1 switches to the picture mode.
            SystemParasContainer.Instance.AddSysPara(RequestParaKey.CreateCode, 1);
            // Writes AppConfig.xml into the test's base folder to supply the WeChatQrocdeVersion
            // setting this mode uses.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppConfig.xml"), "<AppConfig><WeChatQrocdeVersion>3</WeChatQrocdeVersion></AppConfig>");
            Result<WCOAResult> rsp;
            Assert.True(qrCodes.GetQrcodeUrlFromRemote("ctrateQRCode2", new WeChatCreateQcCodeReq { type = "1" }, out rsp));
            Assert.Equal("iVBORw0KGgo", rsp.result.Url.Substring(0, 11));
            // The picture type is set on both the wrapper and the inner result.
            Assert.Equal(new[] { "1", "1" }, new[] { rsp.PicType, rsp.result.PicType });
            // 3.1536e9 seconds is 100 years of 365 days (31,536,000 seconds each), the lifetime
            // used for a picture.
            Assert.Equal(3.1536e9, rsp.result.ExpireSeconds);
            Assert.False(qrCodes.GetQrcodeUrlFromRemote("ctrateQRCode2", new WeChatCreateQcCodeReq { type = "2" }, out rsp));
            Assert.Equal("没有获取到图片地址", rsp.msg);
        }
    }
}
