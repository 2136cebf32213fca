namespace LORVETRO.Trade.Interface
{
    /// <summary>
    /// 交易应答实体。
    /// </summary>
    public interface IResponseEntry
    {
    }
}
