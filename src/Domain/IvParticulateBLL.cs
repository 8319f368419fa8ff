using System.Data;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>Reports of particulate matter found in I/V bottles (IV_PARTICULATE).</summary>
    public class IvParticulateBLL
    {
        /// <summary>The report strSlno of the patient's admission.</summary>
        public DataTable Loadpreviousdetails(string strPtNo, string strIpNo, string strSlno)
        {
            return DataAccess.GetTable(
                "SELECT * FROM IV_PARTICULATE WHERE PT_NO = @ptno AND IP_NO = @ipno AND CAST(SLNO AS TEXT) = @slno",
                "ptno", strPtNo, "ipno", strIpNo, "slno", strSlno);
        }
    }
}
