namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 名医问诊请求的 busiData。
    /// </summary>
    public class FamousDoctorReq
    {
        public string TicketID { get; set; }
    }
}
