/*
 * Success is 0, the same value ExcTrade returns when a call completes.
 */
namespace LORVETRO.Trade.Interface
{
    public static class TradeResult
    {
        public const int Success = 0;
    }
}
