/*
 * Copies the rows of a WinForms DataGridView into a DataTable, with one object-typed column per
 * grid column keyed by the column's Name.
 */
using System.Data;
using System.Windows.Forms;

namespace AutoScale.BLL
{
    /// <summary>
    /// 公共业务方法
    /// </summary>
    public class B_Common
    {
        /// <summary>
        /// 表格内容转为 DataTable，列名为表格列的 Name
        /// </summary>
        public DataTable GetDgvToTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                dt.Columns.Add(col.Name, typeof(object));
            }
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Skips the blank placeholder row that a grid allowing user additions shows at the
                // bottom.
                if (row.IsNewRow) continue;
                DataRow dr = dt.NewRow();
                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    // Cells are read by column index and stored untyped; an empty grid yields a
                    // table with columns but no rows.
                    dr[col.Name] = row.Cells[col.Index].Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
}
