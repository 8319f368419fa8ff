/*
 * Looks up histopathology requests in PATHOLOGY_REQUEST by six keys given as query parameters, not
 * pasted into the SQL.
 */
using System.Data;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>Histopathology laboratory requests (PATHOLOGY_REQUEST).</summary>
    public class MicroBiologyBLL
    {
        /// <summary>The request of those keys, with its sections (PA_HISTORY ... COMMENTS).</summary>
        public DataTable GetPathologyRequest(string strPtNo, string strIpNo, string strPdCode, string strDoCode, string strPrSlno, int intNpdCode)
        {
            // A row must match all six keys; when none does, the table comes back empty. A null
            // key becomes DBNull, which no SQL equality matches.
            return DataAccess.GetTable(
                "SELECT * FROM PATHOLOGY_REQUEST WHERE PT_NO = @ptno AND IP_NO = @ipno AND PD_CODE = @pdcode AND DO_CODE = @docode" +
                " AND PR_SLNO = @prslno AND NPD_CODE = @npdcode",
                "ptno", strPtNo, "ipno", strIpNo, "pdcode", strPdCode, "docode", strDoCode, "prslno", strPrSlno, "npdcode", intNpdCode);
        }
    }
}
