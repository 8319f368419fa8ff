using System;

namespace Cylaza.Sysatro.CAS.Core
{
    /// <summary>
    /// Keys of an admission's intake/output: the day (SLNO), the admission (IPNO) and the date of the day.
    /// </summary>
    public class IntakeOutputDto
    {
        public string SLNO { get; set; }
        public string IPNO { get; set; }
        public DateTime INDATE { get; set; }
    }
}
