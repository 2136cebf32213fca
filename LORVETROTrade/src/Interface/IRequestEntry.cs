namespace LORVETRO.Trade.Interface
{
    /// <summary>
    /// 交易请求实体。
    /// </summary>
    public interface IRequestEntry
    {
    }
}
