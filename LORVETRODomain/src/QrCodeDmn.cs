/*
 * Keeps a keyed cache of QR code data with expiry checks, fetches new QR code URLs through the
 * trade service, and copies the data returned after a scan into the shared user, doctor, store,
 * prescription and drug singletons. IsNeedNew, GetQrcodeUrlFromRemote and AddOrUpdateQrcode fit
 * together as check, fetch and store for one key. The cache is a plain Dictionary on the singleton
 * and is used without locking. A helper also scales the QR control width for a few fixed screen
 * sizes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using LORVETRO.APP.IocFactory;
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.Doctor;
using LORVETRO.Domain.Prescription;
using LORVETRO.Domain.SysPara;
using LORVETRO.Domain.User;
using LORVETRO.Trade;
using LORVETRO.Trade.Interface;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Trade.WeChatSer.Entries.RequestEntry;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;

namespace LORVETRO.Domain
{
    public class QrCodeDmn
    {
        private static QrCodeDmn instance;
        private static object SyncRoot = new object();
        /// <summary>
        /// Created once under SyncRoot; only this accessor takes the lock, not the dictionary
        /// operations.
        /// </summary>
        public static QrCodeDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new QrCodeDmn(), null);
                    }
                }
                return instance;
            }
           
        }

        [Obsolete]
        public bool AddOrUpdateQrcode(string key, string url, TimeSpan expiredTimeSpan, DateTime lastCreateQrcode, string picType="0")
        {
            // Replaces any entry stored under the key. An empty URL stores nothing and returns
            // false, and since CheckKey is not called here, a null key throws from the dictionary.
            if (string.IsNullOrEmpty(url))
                return false;

            if (Instance.qrCodeDatas.ContainsKey(key))
                Instance.qrCodeDatas.Remove(key);

            QrcodeData d = new QrcodeData();
            d.QrcodeUrl = url;
            d.ExpiredTimeSpan = expiredTimeSpan;
            d.lastCreateQrcode = lastCreateQrcode;
            d.PicType = picType;
            Instance.qrCodeDatas.Add(key, d);
            return true;
        }
        /// <summary>
        /// Added to the server's expiry, so entries count as stale 60 seconds early.
        /// </summary>
        public const int BufferSeconds = -60;
        public bool AddOrUpdateQrcode(string key, string url, double ExpireSeconds, DateTime lastCreateQrcode, string picType="0")
        {
            // Example: ExpireSeconds 600 gives 600 − 60 = 540 seconds, and because the entry is
            // stamped with the current time, IsNeedNew turns true nine minutes later. Below 60
            // seconds the span is negative, so the entry is stale at once.
            TimeSpan expiredTimeSpan = TimeSpan.FromSeconds(ExpireSeconds).Add(TimeSpan.FromSeconds(BufferSeconds));
            return AddOrUpdateQrcode(key, url, expiredTimeSpan, DateTime.Now, picType);
        }


        public void AddOrUpdateQrcode(string key, QrcodeData data)
        {
            // Rejects an empty key with an exception and stores the data object as given, even
            // when it is null.
            CheckKey(key);
            Remove(key);
            Instance.qrCodeDatas.Add(key, data);
        }

        public void Remove( string key)
        {
            CheckKey(key);
            if (Instance.qrCodeDatas.ContainsKey(key))
                Instance.qrCodeDatas.Remove(key);
        }
        public bool IsNeedNew( string key)
        {
            // Returns false only when an entry exists, has a URL, and less time has passed since
            // lastCreateQrcode than ExpiredTimeSpan. For example, with a 540-second span, an entry
            // created 300 seconds ago gives false and one created 600 seconds ago gives true.
            CheckKey(key);

            QrcodeData d = null;
            if (qrCodeDatas.TryGetValue(key, out d))
            {
                if (!string.IsNullOrEmpty(d?.QrcodeUrl))
                {
                    // 不需要新生成 url
                    if (DateTime.Now.Subtract(d.lastCreateQrcode) < d.ExpiredTimeSpan)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 获取二维码缓存数据
        /// </summary>
        public QrcodeData GetQrcodeCacheData( string key)
        {
            // CheckKey's exception is caught and logged here, so an empty key simply yields null.
            try
            {
                CheckKey(key);

                QrcodeData d = null;
                if (qrCodeDatas.TryGetValue(key, out d))
                {
                    return d;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("获取二维码缓存失败", ex);
            }
            return null;
        }

        private void CheckKey( string key)
        {
            if (string.IsNullOrEmpty(key))
                throw new Exception("QrCodeDmn 错误的key值");
        }

        [Obsolete]
        public string GetQrcodeUrl( string key)
        {
            // Uses the same freshness test as IsNeedNew but returns the URL itself, or null when
            // the entry is absent or stale; the key is not validated.
            QrcodeData d = null;
            if (qrCodeDatas.TryGetValue(key, out d))
            {
                if (!string.IsNullOrEmpty(d?.QrcodeUrl))
                {
                    // 不需要新生成 url
                    if (DateTime.Now.Subtract(d.lastCreateQrcode) < d.ExpiredTimeSpan)
                    {
                        return d.QrcodeUrl;
                    }
                }
            }
            return null;
        }
        private string sessionId;
        public string SessionId
        {
            get { return sessionId; }
            set { sessionId = value; }
        }

        public string CreateSessionId()
        {
            // Builds a new random identifier by hashing a fresh GUID through MD5Deal; it does not
            // store the result in SessionId.
            return MD5Deal.GetStringSourceMD5(Guid.NewGuid().ToString());
        }


        public bool GetQrcodeUrlFromRemote(string code, IRequestEntry req, out Result<WCOAResult> rsp)
        {
            // Only a WeChatCreateQcCodeReq can be rerouted. When the CreateCode system parameter
            // is UseWCOA, the two listed type values go to ExecWCOTrade with a mapped type code.
            // Those type strings are compared with the enum value plus one, so an enum value of 3
            // matches type "4". Every other request goes to the given trade code on
            // WeChatOfficialService.
            string type = null;
            if (req is WeChatCreateQcCodeReq)
            {
                WeChatCreateQcCodeReq r = req as WeChatCreateQcCodeReq;
                type = r.type;

                // A MAC that fails the format check is sent as an empty string.
                r.mac = MACHelper.IsCorrectFormat(RequestCachData.Instance.MacId) ? RequestCachData.Instance.MacId : "";
                FTLog.Instance.WriteLog($"GetQrcodeUrlFromRemote mac={r.mac}");
                if (SystemParasContainer.Instance[RequestParaKey.CreateCode] == (int)ParaScopeKeys.ConsultCreateCode.UseWCOA)
                {
                    if (type == ((int)QcCodeType.ConsultStoreBindPersonalEnterer + 1).ToString())
                    {
                        return ExecWCOTrade(req, ((int)ParaScopeKeys.ConsultQrcodeType.BindOrQrcodeSetin).ToString(), out rsp);
                    }
                    else if (type == ((int)QcCodeType.ConsultStoreScanSigin + 1).ToString())
                    {
                        return ExecWCOTrade(req, ((int)ParaScopeKeys.ConsultQrcodeType.Scansign).ToString(), out rsp);
                    }
                }

            }
            else if (req is GetMedicalInsuranceParam)
            {
                type = (req as GetMedicalInsuranceParam)?.type;

            }
            else if (req is GetMedicalInsuranceConsultParam)
            {
                type = (req as GetMedicalInsuranceConsultParam)?.type;
            }

            ITradeInterface initiator = TradeIocFactory.GetTradeServiceInstance() as ITradeInterface;
            rsp = new Result<WCOAResult>();
            try
            {
                initiator.ExcTrade("WeChatOfficialService", code, req, ref rsp);
                // Success needs a non-null response, a Success result code and a non-empty Url.
                // Two of the failing cases put their own message in msg, and an exception is
                // logged and returns false with rsp as last assigned.
                if (rsp == null)
                {
                    rsp = new Result<WCOAResult>() { msg = "返回数据为空" };
                    return false;
                }
                if (rsp.resultCode != TradeResult.Success)
                {
                    return false;
                }
                if(string.IsNullOrEmpty(rsp?.result?.Url))
                {
                    rsp.msg = "Url 为空";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("QrCodeDmn.cs 获取二维码Url失败", ex);
            }
            return false;
        }

        private bool ExecWCOTrade(object req,string type,out Result<WCOAResult> rsp)
        {
            // Sends the request to the createCode trade with a Result<string> and turns the reply
            // into the Result<WCOAResult> that callers of GetQrcodeUrlFromRemote expect.
            ITradeInterface initiator = TradeIocFactory.GetTradeServiceInstance() as ITradeInterface;
            rsp = new Result<WCOAResult>();
            try
            {
                WeChatCreateQcCodeReq r = req as WeChatCreateQcCodeReq;
                if (r != null)
                {
                    // The caller's request object is changed in place: its type is overwritten
                    // with the mapped code, and its version is read from the config file.
                    r.type = type;
                    r.version = ConfigSetting.GetValue(ApParam.ConfigFileName, "WeChatQrocdeVersion");
                }
                r.mac = MACHelper.IsCorrectFormat(RequestCachData.Instance.MacId) ? RequestCachData.Instance.MacId : "";

                Result<string> data = new Result<string>();
                initiator.ExcTrade("WeChatOfficialService", "createCode",r, ref data);

                if (data == null)
                {
                    rsp.msg = "没有获取到数据";
                    return false;
                }
                // Code, picture type and message are copied before the success check, so a failure
                // still reports them.
                rsp.resultCode = data.resultCode;
                rsp.PicType = data.PicType;
                rsp.msg = data.msg;
                if (rsp.resultCode != TradeResult.Success)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(data.result))
                {
                    rsp.msg = "没有获取到图片地址";
                    return false;
                }

                rsp.result = new WCOAResult();
                rsp.result.Url=data.result;
                // A fixed, very large expiry in seconds, so once stored through AddOrUpdateQrcode
                // this URL stays fresh in the cache.
                rsp.result.ExpireSeconds = 3.1536e9;
                // Replaces the picture type copied from data and marks both rsp and rsp.result as
                // a Base64 picture.
                rsp.PicType = ((int)ParaScopeKeys.QrShowType.PicBase64).ToString();
                rsp.result.PicType = ((int)ParaScopeKeys.QrShowType.PicBase64).ToString();

                return true;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("LORVETRO.UI.View.Views.Home.Control.QrCodeControl，ExecWCOTrade", ex);
            }

            return false;
        }

        /// <summary>
        /// Shared by all the cache methods; its keys are strings chosen by the caller.
        /// </summary>
        public Dictionary<string, QrcodeData> qrCodeDatas = new Dictionary<string, QrcodeData>();

        /// <summary>
        /// 解析扫描二维码返回数据,存入缓存
        /// </summary>
        public void ParseScanQrcodeBackData<T,V>(WeChatCallBackData<T> data, WeChatCallBackBusinessDataBase<V> businessData)
        {
            // The scan data is applied first and the business data second, so fields present in
            // both, such as the customer name and card type, end up with the business values.
            if (data != null)
            {
                long s = 0;
                // Numeric fields are written only when they parse, so a missing or bad value keeps
                // what the singleton held before; for example, a storeId of "12a" leaves StoreId
                // unchanged.
                if (long.TryParse(data?.storeId, out s))
                {
                    SelectedDrugDmn.Instance.StoreId = s;
                }
                long cs = 0;
                if (long.TryParse(data?.chainId, out cs))
                {
                    SelectedDrugDmn.Instance.ChainId= cs;
                }
                int ds = 0;
                if (int.TryParse(data?.saleFlag, out ds))
                {
                    SelectedDrugDmn.Instance.DrugType=ds;
                }
                ConsultBusinessDmn.Instance.mInsuranceType = data.mInsuranceType;
                ConsultBusinessDmn.Instance.isPersonalHealthCare = data?.isPersonalHealthCare;
                if (data.region != null)
                {
                    Store.StoreInfoDmn.Instance.RegionId = data.region;
                }
                UserInfoDmn.Instance.custName = data.name;

                // The ID number is taken, with card type 0, only when it passes the format check,
                // while the card picture URL is copied either way.
                if (IDCardNoHelper.IsCorrectFormat(data.cardNo))
                {
                    UserInfoDmn.Instance.cardType = 0;
                    UserInfoDmn.Instance.IDCardNo = data.cardNo;
                }
                UserInfoDmn.Instance.cardPicUrl = data.cardUrl;


                UserInfoDmn.Instance.nickName = data.nickName;
                try
                {
                    // A missing or malformed avatar URL throws and leaves no avatar.
                    UserInfoDmn.Instance.avatar = new BitmapImage(new Uri(data.headimgurl, UriKind.RelativeOrAbsolute));
                }
                catch (System.Exception)
                {
                    UserInfoDmn.Instance.avatar = null;
                }

                DoctorDmn.Instance.CopyFromWechatData(data);
            }

            if (businessData != null)
            {
                UserInfoDmn.Instance.custName = businessData.custName;
                // The card type is copied first. A valid custID with type -1 then resets it to 0,
                // and types 1 and 2 decide which card number field receives socialCard.
                UserInfoDmn.Instance.cardType = businessData.cardType;
                if (IDCardNoHelper.IsCorrectFormat(businessData.custID))
                {
                    UserInfoDmn.Instance.IDCardNo = businessData.custID;
                    if (businessData.cardType == -1)
                    {
                        UserInfoDmn.Instance.cardType = 0;
                    }
                }
                if (businessData.cardType == 1)
                {
                    UserInfoDmn.Instance.SSCardNo = businessData.socialCard;
                }
                else if (businessData.cardType == 2)
                {
                    UserInfoDmn.Instance.ElectronicCardNo = businessData.socialCard;
                }

                UserInfoDmn.Instance.Age = (int)businessData.custAge;
                // Only the two listed codes set the sex; any other or empty value resets it to 0.
                if (!string.IsNullOrEmpty(businessData.custSex))
                {
                    if (businessData.custSex.Equals("S00030001"))
                    {
                        UserInfoDmn.Instance.Sex = 1;
                    }
                    else if (businessData.custSex.Equals("S00030002"))
                    {
                        UserInfoDmn.Instance.Sex = 2;
                    }
                    else
                    {
                        UserInfoDmn.Instance.Sex = 0;
                    }
                }
                else
                {
                    UserInfoDmn.Instance.Sex = 0;
                }


                if (!string.IsNullOrEmpty(businessData.custWeight))
                {
                    double k = 0;
                    // A weight that is empty or does not parse leaves the previous Weight.
                    if (double.TryParse(businessData.custWeight, out k))
                    {
                        UserInfoDmn.Instance.Weight = k;
                    }
                }

                UserInfoDmn.Instance.MobilePhoneNo = businessData.phone;
                // A negative drugType leaves the prescription's drug type as it was.
                if (businessData.drugType >= 0)
                {
                    PrescriptionData.Instance.DrugType = businessData.drugType;
                }

                SelectedDrugDmn.Instance.jiNumber = businessData.jiNumber;
            }
        }


        public double GetQrCodeControlWidth(double srcWidth)
        {
            // Only the exact sizes listed get fixed handling. A 1280-wide screen at 1024 high, or
            // from 801 to 960 high, scales by height over width, so 300 at 1280x1024 gives 300 ×
            // 0.8 = 240. A 1280-wide screen up to 800 high, 1152x864 and 1440x900 keep the width.
            double result = srcWidth;
            double mWindowRate = SystemParameters.PrimaryScreenHeight / SystemParameters.PrimaryScreenWidth;
            if (SystemParameters.PrimaryScreenWidth == 1280 && SystemParameters.PrimaryScreenHeight == 1024)
            {
                result = srcWidth * mWindowRate;
            }
            else if ((SystemParameters.PrimaryScreenWidth == 1280) && (SystemParameters.PrimaryScreenHeight <= 800))
            {
                result = srcWidth;
            }
            else if ((SystemParameters.PrimaryScreenWidth == 1280) && (SystemParameters.PrimaryScreenHeight <= 960))
            {
                result = srcWidth * mWindowRate;
            }
            else if ((SystemParameters.PrimaryScreenWidth == 1152) && (SystemParameters.PrimaryScreenHeight == 864))
            {
                result = srcWidth;
            }
            else if ((SystemParameters.PrimaryScreenWidth == 1440) && (SystemParameters.PrimaryScreenHeight == 900))
            {
                result = srcWidth;
            }
            else
            {
                var res = MonitorHelper.GetResolution();
                var phy = MonitorHelper.GetScreenPixel();

                FTLog.Instance.WriteLog($"屏幕物理宽度:{phy.Width},高度：{phy.Height}");
                FTLog.Instance.WriteLog($"页面宽度:{res.Width},高度：{res.Height}");

                FTLog.Instance.WriteLog($"屏幕横向伸张比例:{phy.Width / (double)res.Width},纵向：{phy.Height / (double)res.Height}");
                double wscale = phy.Width / (double)res.Width;
                double hscale = phy.Height / (double)res.Height;

                // All other screens adjust by the ratio of physical pixels to reported resolution
                // in each direction and then subtract one; with both scales at 1.5, a width of 300
                // becomes 300 / 1.5 × 1.5 − 1 = 299.
                result = srcWidth / wscale * hscale  - 1;
            }
            FTLog.Instance.WriteLog($"宽度:{result},高向：{srcWidth}");
            return result;
        }
    }
}
