/*
 * Backs up and restores the application's MySQL database from a two-button dialog. Backup reads
 * every base table into one DataSet and writes it, with its schema, as XML. Restore reads such a
 * file and then, inside one transaction, deletes each table's rows and reinserts the rows from the
 * file. Both methods report success or the exception message through ShowResult, and neither lets
 * an exception escape.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;

namespace DataBackupRestore
{
    /// <summary>
    /// 数据备份与还原：把程序数据库的每张表连同结构写入所选文件（DataSet XML），
    /// 或从这样的文件还原数据库
    /// </summary>
    public partial class PCDataBackRestore : BaseForm
    {
        public PCDataBackRestore(string language)
        {
            InitializeComponent();
            this.language = language;
        }

        // 与主程序相同的数据库：配置文件中的连接字符串 AutoScale
        private static string ConnectionString
        {
            // If there is no AutoScale entry, the indexer yields null and this line throws. The
            // throw happens inside the try of Backup or Restore and is shown as a failure.
            get { return ConfigurationManager.ConnectionStrings["AutoScale"].ConnectionString; }
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "XML|*.xml";
                if (dlg.ShowDialog(this) == DialogResult.OK) Backup(dlg.FileName);
            }
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "XML|*.xml";
                if (dlg.ShowDialog(this) == DialogResult.OK) Restore(dlg.FileName);
            }
        }

        /// <summary>
        /// 备份：读出每张表写入文件
        /// </summary>
        public void Backup(string fileName)
        {
            try
            {
                DataSet ds = new DataSet("AutoScale");
                using (MySqlConnection conn = new MySqlConnection(ConnectionString))
                {
                    conn.Open();
                    DataTable tables = new DataTable();
                    // Column 0 holds the table name. Views are filtered out, so the file, and
                    // therefore a restore, covers only base tables.
                    new MySqlDataAdapter("SHOW FULL TABLES WHERE Table_type = 'BASE TABLE'", conn).Fill(tables);
                    foreach (DataRow row in tables.Rows)
                    {
                        string table = row[0].ToString();
                        // Fill(ds, table) adds a DataTable named after the table, and Restore
                        // later uses that name as its target. Backticks quote the name.
                        new MySqlDataAdapter("SELECT * FROM `" + table + "`", conn).Fill(ds, table);
                    }
                }
                // The file is written only after every table has been read. The inline schema
                // keeps column names and types for ReadSchema.
                ds.WriteXml(fileName, XmlWriteMode.WriteSchema);
                ShowResult(btnBackup, null);
            }
            catch (Exception ex)
            {
                ShowResult(btnBackup, ex);
            }
        }

        /// <summary>
        /// 还原：先读完文件（读不出则不动数据库），再在一个事务里逐表清空并写回
        /// </summary>
        public void Restore(string fileName)
        {
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml(fileName, XmlReadMode.ReadSchema);
                using (MySqlConnection conn = new MySqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (MySqlTransaction tran = conn.BeginTransaction())
                    {
                        // Tables are restored in the order they appear in the file. A failed
                        // statement skips Commit, and disposing the uncommitted transaction rolls
                        // back every delete and insert.
                        foreach (DataTable dt in ds.Tables)
                        {
                            new MySqlCommand("DELETE FROM `" + dt.TableName + "`", conn, tran).ExecuteNonQuery();
                            // For columns id and Name of table t, this builds INSERT INTO `t`
                            // (`id`,`Name`) VALUES (@p0,@p1), which is reused for every row.
                            string sql = "INSERT INTO `" + dt.TableName + "` ("
                                + string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => "`" + c.ColumnName + "`"))
                                + ") VALUES ("
                                + string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => "@p" + c.Ordinal)) + ")";
                            foreach (DataRow row in dt.Rows)
                            {
                                // A new command for each row keeps that row's parameters from
                                // piling onto the previous row's. Values, including DBNull, are
                                // passed through unchanged.
                                MySqlCommand cmd = new MySqlCommand(sql, conn, tran);
                                foreach (DataColumn col in dt.Columns)
                                {
                                    cmd.Parameters.AddWithValue("@p" + col.Ordinal, row[col]);
                                }
                                cmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                    }
                }
                ShowResult(btnRestore, null);
            }
            catch (Exception ex)
            {
                ShowResult(btnRestore, ex);
            }
        }

        // 提示每一步是否成功：按钮文字加上全局资源中的“成功”/“失败”
        private void ShowResult(Button step, Exception ex)
        {
            if (ex == null)
                MessageBox.Show(step.Text + ": " + GetGlobalResourceObject("Succeed"), Text);
            else
                MessageBox.Show(step.Text + ": " + GetGlobalResourceObject("Failed") + "\r\n" + ex.Message, Text);
        }
    }
}
