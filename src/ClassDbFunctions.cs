namespace CDataManager
{
    /// <summary>
    /// The data functions of the hospital system; its date conversion is that of <see cref="GenFunction"/>.
    /// </summary>
    public class ClassDbFunctions : GenFunction
    {
    }
}
