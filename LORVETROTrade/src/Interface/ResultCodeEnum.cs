/*
 * Defines trade result codes. -1 cannot collide with the HTTP status codes that ExcTrade returns.
 */
namespace LORVETRO.Trade.Interface
{
    public enum ResultCodeEnum
    {
        /// <summary>
        /// 应答无法解析或调用异常。
        /// </summary>
        XmlParseError = -1
    }
}
