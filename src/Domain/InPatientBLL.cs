using System.Data;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>Admissions of in-patients (IPADMISSION).</summary>
    public class InPatientBLL
    {
        /// <summary>The admissions (IP_NO) of the patient strPtNo, latest first.</summary>
        public DataTable GetPatientAdmissonsList(string strPtNo)
        {
            return DataAccess.GetTable("SELECT IP_NO FROM IPADMISSION WHERE PT_NO = @ptno ORDER BY IPD_DATE DESC", "ptno", strPtNo);
        }

        /// <summary>Patient's name, admission date, room and bed of the admission strIpNo.</summary>
        public DataTable GetInPatientInfo(string strIpNo)
        {
            return DataAccess.GetTable(
                "SELECT P.PTC_PTNAME AS PATIENTNAME, A.IPD_DATE AS ADMITDATE, A.RMC_DESC, A.BED_NO AS BEDNO" +
                " FROM IPADMISSION A JOIN PATIENT P ON P.PT_NO = A.PT_NO WHERE A.IP_NO = @ipno",
                "ipno", strIpNo);
        }
    }
}
