namespace Cylaza.Sysatro.CAS.Core
{
    /// <summary>
    /// A doctor, with the names that <see cref="Criteria"/> fields use (DoCode, DocName, ...).
    /// </summary>
    public class DoctorDto
    {
        public string DoCode { get; set; }
        public string DocName { get; set; }
        public string DocQualification { get; set; }
        public string Speciality { get; set; }
    }
}
