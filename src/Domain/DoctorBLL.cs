using System.Collections.Generic;
using System.Data;
using Cylaza.Sysatro.CAS.Core;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>Doctors (DOCTOR, named A in the conditions that callers give).</summary>
    public class DoctorBLL
    {
        private const string SelectDoctor = "SELECT A.DO_CODE AS \"DoCode\", A.DOC_NAME AS \"DocName\", A.DOC_QUALIFICATION AS \"DocQualification\"," +
            " A.DOC_SPECIALITY AS \"DocSpeciality\" FROM DOCTOR A";

        /// <summary>The doctors that fit the criteria, whose fields are DoCode, DocName, DocQualification or DocSpeciality.</summary>
        public List<DoctorDto> Retrieve(Criteria objCriteria)
        {
            string strSql = "SELECT * FROM (" + SelectDoctor + ") D";
            var values = new List<object>();
            for (int i = 0; i < objCriteria.Items.Count; i++)
            {
                string[] item = objCriteria.Items[i];
                strSql += (i == 0 ? " WHERE " : " " + item[3] + " ") + "\"" + item[0] + "\" " + item[1] + " @p" + i;
                values.Add("p" + i);
                values.Add(item[2]);
            }
            var doctors = new List<DoctorDto>();
            foreach (DataRow dr in DataAccess.GetTable(strSql, values.ToArray()).Rows)
            {
                doctors.Add(new DoctorDto
                {
                    DocName = dr["DocName"].ToString(),
                    DocQualification = dr["DocQualification"].ToString(),
                    Speciality = dr["DocSpeciality"].ToString()
                });
            }
            return doctors;
        }

        /// <summary>The doctors (DocName, DocQualification, DocSpeciality) that fit the condition strWhere.</summary>
        public DataTable GetDatatable(string strWhere)
        {
            return DataAccess.GetTable(SelectDoctor + " WHERE " + strWhere);
        }
    }
}
