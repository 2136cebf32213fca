/*
 * Renders text as a QR code with QRCoder and scales it to the requested size. It returns a WPF
 * image by turning the PNG bytes into base64 and passing them through ImageSourceHelper.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using QRCoder;

namespace LORVETRO.Common.Utility
{
    public static class QrcodeHelper
    {
        public static ImageSource CreateQrCode(string url, int width, int height)
        {
            return CreateIconQrcode(url, null, width, height);
        }

        /// <summary>
        /// 二维码图片，icon 不为空时画在中间。
        /// </summary>
        public static ImageSource CreateIconQrcode(string url, System.Drawing.Image icon, int width, int height)
        {
            // Level H tolerates the most damage, which leaves room for an icon covering the
            // centre.
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(url, QRCodeGenerator.ECCLevel.H))
            using (Bitmap code = new QRCode(data).GetGraphic(10, System.Drawing.Color.Black, System.Drawing.Color.White, (Bitmap)icon, 20))
            using (Bitmap sized = new Bitmap(code, width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                sized.Save(stream, ImageFormat.Png);
                return ImageSourceHelper.ConvertStringToImage(Convert.ToBase64String(stream.ToArray()));
            }
        }
    }
}
