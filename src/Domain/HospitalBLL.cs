using System.Data;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>The hospital (HOSPITAL) that the prints head.</summary>
    public class HospitalBLL
    {
        /// <summary>Name and address of the hospital strHospCode; of the first one when it is empty.</summary>
        public DataTable GetHospitalDetails(string strHospCode)
        {
            return DataAccess.GetTable(
                "SELECT HOSP_NAME, HOSP_ADDRESS FROM HOSPITAL WHERE @code = '' OR HOSP_CODE = @code ORDER BY HOSP_CODE LIMIT 1",
                "code", strHospCode ?? "");
        }
    }
}
