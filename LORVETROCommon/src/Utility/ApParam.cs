/*
 * Holds the shared configuration file name that is used with ConfigSetting.
 */
namespace LORVETRO.Common.Utility
{
    public static class ApParam
    {
        /// <summary>
        /// 自助机配置文件，位于程序目录。
        /// </summary>
        public const string ConfigFileName = "AppConfig.xml";
    }
}
