using System.Configuration;
using System.Data;
using Npgsql;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>
    /// Runs the BLLs' queries on the PostgreSQL database of the connection string "CAS" in web.config.
    /// </summary>
    internal static class DataAccess
    {
        /// <summary>Runs a query; its values are given as name, value pairs (@name in the SQL).</summary>
        internal static DataTable GetTable(string sql, params object[] nameValues)
        {
            var dt = new DataTable();
            using (var con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAS"].ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, con))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? System.DBNull.Value);
                }
                new NpgsqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
    }
}
