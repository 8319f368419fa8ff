namespace Cylaza.Sysatro.CAS.Core
{
    /// <summary>
    /// A doctor's consultation of an in-patient. The page reads none of its members.
    /// </summary>
    public class IPConsultDto
    {
    }
}
