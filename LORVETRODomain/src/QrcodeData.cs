/*
 * Plain record with no logic. PicType is text, so compare it with the string "1".
 */
using System;

namespace LORVETRO.Domain
{
    /// <summary>
    /// 缓存的二维码：地址、有效期、生成时间和图片类型（"1" 为 base64 图片）。
    /// </summary>
    public class QrcodeData
    {
        public string QrcodeUrl { get; set; }
        public TimeSpan ExpiredTimeSpan { get; set; }
        public DateTime lastCreateQrcode { get; set; }
        public string PicType { get; set; }
    }
}
