namespace LORVETRO.Common.Log
{
    /// <summary>
    /// 日志去向：NLog 只写日志文件，WriteAll 同时写到跟踪输出。
    /// </summary>
    public enum FTLogTypeEnum
    {
        NLog,
        WriteAll
    }
}
