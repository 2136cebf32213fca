/*
 * Holds system parameter names as constants, so callers look them up by key.
 */
namespace LORVETRO.Domain.SysPara
{
    /// <summary>
    /// 系统参数名。
    /// </summary>
    public class RequestParaKey
    {
        public const string CreateCode = "CreateCode";
    }
}
