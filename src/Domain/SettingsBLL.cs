namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>Settings of the hospital system; the page creates it and calls none of its members.</summary>
    public class SettingsBLL
    {
    }
}
