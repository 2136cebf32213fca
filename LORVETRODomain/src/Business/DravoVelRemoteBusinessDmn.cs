/*
 * Eagerly created singleton with plain settable properties. It does not implement IFTClear, so
 * values stay until they are overwritten.
 */
namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 远程问诊患者资料：CardNo 为身份证号或手机号，Sex 为 "男"/"女"，BirthDay 为 yyyy-MM-dd。
    /// </summary>
    public class DravoVelRemoteBusinessDmn
    {
        private static readonly DravoVelRemoteBusinessDmn instance = new DravoVelRemoteBusinessDmn();

        public static DravoVelRemoteBusinessDmn Instance
        {
            get { return instance; }
        }

        public string CardNo { get; set; }
        public string Name { get; set; }
        public double Weight { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// Stored as text; parse it with the yyyy-MM-dd format when a DateTime is needed.
        /// </summary>
        public string BirthDay { get; set; }
        public string IcpCode { get; set; }
    }
}
