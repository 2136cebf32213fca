/*
 * Gives platform service commands as enum members; getConsultDoctorList is the only one.
 */
namespace LORVETRO.Trade.Interface
{
    /// <summary>
    /// 平台服务的命令名。
    /// </summary>
    public enum APPMRequestPathDef
    {
        getConsultDoctorList
    }
}
