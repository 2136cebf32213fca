namespace LORVETRO.Trade.Interface
{
    /// <summary>
    /// 服务名，即 ExcTrade 的 serviceName。
    /// </summary>
    public enum WebServiceNameDef
    {
        APPMWebService
    }
}
