/*
 * Static wrapper over MySqlConnector. Every helper call opens a fresh connection from the
 * AutoScale connection string, runs one command and disposes it, so no state is shared between
 * calls. Callers that need a transaction use Open directly and dispose the connection themselves.
 */
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace AutoScale.BLL.DAL
{
    /// <summary>
    /// 数据库访问：连接字符串为 App.config 中的 AutoScale，数值一律以参数传入
    /// </summary>
    public static class DbHelper
    {
        public static string ConnectionString
        {
            // Read on each access; a missing AutoScale entry makes the indexer return null, and
            // this line throws NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["AutoScale"].ConnectionString; }
        }

        /// <summary>
        /// Returns an already open connection that the caller owns and must dispose.
        /// </summary>
        public static MySqlConnection Open()
        {
            MySqlConnection conn = new MySqlConnection(ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 数据库能否连接
        /// </summary>
        public static bool CanConnect()
        {
            try
            {
                // Opening and disposing at once tests reachability; any exception, including one
                // from a bad connection string, yields false.
                using (Open()) return true;
            }
            catch
            {
                return false;
            }
        }

        public static DataTable GetTable(string sql, params MySqlParameter[] parameters)
        {
            using (MySqlConnection conn = Open())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                // The SQL text may hold several statements separated by semicolons, which some
                // callers rely on to run an insert and an update together.
                cmd.Parameters.AddRange(parameters);
                DataTable dt = new DataTable();
                using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                {
                    da.Fill(dt);
                }
                return dt;
            }
        }

        public static int Execute(string sql, params MySqlParameter[] parameters)
        {
            using (MySqlConnection conn = Open())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, null when there are no rows, or DBNull for a
        /// NULL value.
        /// </summary>
        public static object Scalar(string sql, params MySqlParameter[] parameters)
        {
            using (MySqlConnection conn = Open())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteScalar();
            }
        }
    }
}
