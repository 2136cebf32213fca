/*
 * Eagerly created singleton with one settable ticket field. It is not cleared by
 * GlobalCacheDataMng because it does not implement IFTClear.
 */
namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 名医问诊业务：挂号票据号。
    /// </summary>
    public class FamousDoctorBusiDmn
    {
        private static readonly FamousDoctorBusiDmn instance = new FamousDoctorBusiDmn();

        public static FamousDoctorBusiDmn Instance
        {
            get { return instance; }
        }

        public string TicketID { get; set; }
    }
}
