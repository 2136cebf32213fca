using JalriNix;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 问诊 SDK 的一次客户端事件。
    /// </summary>
    public class ConsultSDKCallbackData
    {
        public PharmacistEvent PEvent { get; set; }
        public string json_val { get; set; }
    }
}
