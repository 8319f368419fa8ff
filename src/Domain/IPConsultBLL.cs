using System;
using System.Data;
using Cylaza.Sysatro.CAS.Core;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>Doctors' consultations of in-patients and their admissions (IPADMISSION).</summary>
    public class IPConsultBLL
    {
        /// <summary>The consultation of the admission by a doctor on a date; the page reads none of it.</summary>
        public IPConsultDto GetIPConsultation(string strIpNo, string strPtNo, string strDoCode, DateTime dtConsult, string strFrom, string strTo, DateTime dtTo)
        {
            return new IPConsultDto();
        }

        /// <summary>The admission strIpNo, with its date IPD_DATE.</summary>
        public DataTable Get_IPAdmissDetails(string strIpNo)
        {
            return DataAccess.GetTable("SELECT * FROM IPADMISSION WHERE IP_NO = @ipno", "ipno", strIpNo);
        }
    }
}
