namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 远程问诊请求的 busiData。
    /// </summary>
    public class DravoVelData
    {
        public string icpcode { get; set; }
    }
}
