namespace Cylaza.Sysatro.CAS.Core
{
    /// <summary>
    /// Settings of a ward (nurse station outlet).
    /// </summary>
    public class NurseStationDto
    {
        public bool SHOWBLADDERIRRGN { get; set; }
    }
}
