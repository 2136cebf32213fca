/*
 * Builds a frozen BitmapImage from one of three string forms, tried in order: absolute URI, base64
 * image bytes, then relative URI.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LORVETRO.Common.Utility
{
    public static class ImageSourceHelper
    {
        /// <summary>
        /// 图片地址（绝对 URI，或 pack 相对路径）或 base64 图片内容转成图片；空串为 null。
        /// </summary>
        public static ImageSource ConvertStringToImage(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads all the pixels during EndInit, so neither the stream nor the file is
            // needed afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            Uri uri;
            if (Uri.TryCreate(s, UriKind.Absolute, out uri))
            {
                image.UriSource = uri;
            }
            else
            {
                try
                {
                    image.StreamSource = new MemoryStream(Convert.FromBase64String(s));
                }
                catch (FormatException)
                {
                    // Any text that is not valid base64 falls back to being treated as a relative
                    // URI.
                    image.UriSource = new Uri(s, UriKind.Relative);
                }
            }
            image.EndInit();
            // Freezing makes the image read-only, so threads other than the creating one can use
            // it.
            image.Freeze();
            return image;
        }
    }
}
