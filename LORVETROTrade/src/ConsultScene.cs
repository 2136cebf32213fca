namespace LORVETRO.Trade
{
    /// <summary>
    /// 问诊场景，即扫码回传的 consultType；1 至 3 为普通问诊（快速处方、电子处方、线上问诊）。
    /// </summary>
    public enum ConsultScene
    {
        PsychiatryConsult = 4,
        MedicareChatInquiry = 5
    }
}
