namespace LORVETRO.Trade
{
    /// <summary>
    /// 问诊方式。
    /// </summary>
    public enum ConsultNumber
    {
        GraphicConsult = 1
    }
}
