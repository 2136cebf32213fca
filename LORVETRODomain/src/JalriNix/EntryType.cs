/*
 * Values count up from e_Doctor = 1, so Dtp is 15 and PsychiatryConcert is 18. Inserting a member
 * shifts every later number, and Home.xml names members for Enum.Parse.
 */
namespace JalriNix
{
    /// <summary>
    /// 业务入口类型；问诊时以整数值作为 busiType 发给平台。
    /// </summary>
    public enum EntryType
    {
        e_Doctor = 1,
        e_DoctorConsult,
        e_FamousDoc,
        e_ConsultTibetanDoctor,
        e_ConsultOtherDoctor,
        e_RecordManage,
        e_DrugToPatient,
        e_QuickPrescription,
        e_ThirdPartyQuickPrescription,
        e_MedicalInsurancePrescription,
        e_MedicalePrescription,
        e_DravoVel,
        CalreTorXiaoWu,
        DravoVelRemote,
        Dtp,
        Entry_AllMedicalInsurance,
        HospitalPrescriptionScreening,
        PsychiatryConcert
    }
}
