namespace LORVETRO.Domain.SysPara
{
    /// <summary>
    /// 系统参数的取值。
    /// </summary>
    public class ParaScopeKeys
    {
        /// <summary>
        /// 参数 CreateCode：生成问诊二维码的方式。
        /// </summary>
        public enum ConsultCreateCode
        {
            UseWCOA = 1
        }

        /// <summary>
        /// 公众号 createCode 命令的二维码类型。
        /// </summary>
        public enum ConsultQrcodeType
        {
            BindOrQrcodeSetin = 1,
            Scansign = 2
        }

        /// <summary>
        /// 二维码的显示方式（PicType）。
        /// </summary>
        public enum QrShowType
        {
            PicBase64 = 1
        }
    }
}
