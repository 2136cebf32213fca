namespace LORVETRO.Trade.WeChatSer.Entries
{
    /// <summary>
    /// 问诊二维码种类；请求中的 type 为枚举值加一。
    /// </summary>
    public enum QcCodeType
    {
        ConsultStoreBindPersonalEnterer,
        ConsultStoreScanSigin
    }
}
