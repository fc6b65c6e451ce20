using System;
using System.IO;
using AutoScale.BLL.DAL;
using MySqlConnector;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// Tests that read or change the database run one at a time in this collection.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection
    {
    }

    public static class TestDatabase
    {
        /// <summary>
        /// Reloads the program's SQL file, so a test starts from the seed rows.
        /// </summary>
        public static void Reset()
        {
            string sql = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoScale.sql"));
            using (MySqlConnection conn = DbHelper.Open())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
