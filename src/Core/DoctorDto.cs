/*
 * Carries a doctor's name, qualification and speciality, each starting empty.
 */
namespace Cylaza.Sysatro.CAS.Core
{
    /// <summary>
    /// A doctor.
    /// </summary>
    public class DoctorDto
    {
        public string DocName { get; set; } = "";
        public string DocQualification { get; set; } = "";
        /// <summary>
        /// Filled from the query's DocSpeciality column.
        /// </summary>
        public string Speciality { get; set; } = "";
    }
}
