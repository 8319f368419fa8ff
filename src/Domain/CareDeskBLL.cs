namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>The care desk; the page creates it and calls none of its members.</summary>
    public class CareDeskBLL
    {
    }
}
