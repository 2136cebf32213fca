namespace LORVETRO.Trade.Interface
{
    /// <summary>
    /// 调用平台服务的命令。
    /// </summary>
    public interface ITradeInterface
    {
        /// <summary>
        /// 把 req 发给服务 serviceName 的命令 commandName，应答写入 rsp；调用走通时返回 0。
        /// </summary>
        int ExcTrade<TReq, TRsp>(string serviceName, string commandName, TReq req, ref TRsp rsp);
    }
}
