using System.Collections.Generic;

namespace Cylaza.Sysatro.CAS.Core
{
    /// <summary>
    /// Conditions of a Retrieve: field (a DTO member name), operator, value and the word that joins it
    /// to the condition before it ("AND" when empty).
    /// </summary>
    public class Criteria
    {
        public readonly List<string[]> Items = new List<string[]>();

        public void Add(string field, string op, string value, string join)
        {
            Items.Add(new[] { field, op, value, string.IsNullOrEmpty(join) ? "AND" : join });
        }
    }
}
