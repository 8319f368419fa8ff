using System.Data;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>Patients (PATIENT).</summary>
    public class PatientBLL
    {
        /// <summary>Title, name, age in years and sex of the patient strPtNo.</summary>
        public DataTable GetPatientById(string strPtNo)
        {
            return DataAccess.GetTable(
                "SELECT PT_NO, PTC_TITLE, PTC_PTNAME, CAST(DATE_PART('year', AGE(PTD_DOB)) AS INTEGER) AS PTAGE, PTC_SEX FROM PATIENT WHERE PT_NO = @ptno",
                "ptno", strPtNo);
        }
    }
}
