/*
 * Derives flow conditions from the platform's system parameters. It reads SystemParasContainer on
 * every access, so a parameter that arrives after startup takes effect at once.
 */
namespace LORVETRO.Domain.SysPara
{
    /// <summary>
    /// 由系统参数得出的流程条件。
    /// </summary>
    public class ParasConditionContainer
    {
        private static readonly ParasConditionContainer instance = new ParasConditionContainer();

        public static ParasConditionContainer Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 新用户登录模式（合规流程），参数 newUserLoginMode 为 1。
        /// </summary>
        public bool IsNewUserLoginMode
        {
            // A missing parameter reads as 0, so the mode stays off until the platform sends 1.
            get { return SystemParasContainer.Instance["newUserLoginMode"] == 1; }
        }
    }
}
