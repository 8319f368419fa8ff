using Cylaza.Sysatro.CAS.Core;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>Settings of the wards (NURSESTATION_PARAM).</summary>
    public class NurseStationBLL
    {
        /// <summary>The settings of the ward strOutlet; the defaults when it has none.</summary>
        public NurseStationDto GetNurseParam(string strOutlet)
        {
            var dto = new NurseStationDto();
            var dt = DataAccess.GetTable("SELECT SHOW_BLADDER_IRRGN FROM NURSESTATION_PARAM WHERE OUTLET_CODE = @outlet", "outlet", strOutlet);
            if (dt.Rows.Count > 0)
            {
                dto.SHOWBLADDERIRRGN = (bool)dt.Rows[0]["SHOW_BLADDER_IRRGN"];
            }
            return dto;
        }
    }
}
