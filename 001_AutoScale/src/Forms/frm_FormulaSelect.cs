/*
 * Lists formulas, filters them by code as the user types, and on a double-click adds recheck
 * parameters for the chosen formula. A formula that already has parameters gets a message and
 * nothing is added. After a successful add, FormulaSelectEvent passes the formula code to
 * subscribers. If the global database alarm flag is set at load, the form shows a message and
 * closes without loading. dtFormulas keeps the full list, and every filter builds a view over it.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;
using AutoScale.Model;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AutoScale.Forms
{
    /// <summary>
    /// 配方选择界面
    /// </summary>
    public partial class frm_FormulaSelect : FrmTemp1
    {
        private DataTable dtFormulas;

        private B_FormulaRecheck bFormulaRecheck = new B_FormulaRecheck();

        //窗体调用传值委托
        public delegate void FormulaSelectArgs(string FormulaCode);
        //窗体调用传值事件
        public event FormulaSelectArgs FormulaSelectEvent;

        public frm_FormulaSelect()
        {
            InitializeComponent();
        }

        private void frm_FormulaSelect_Load(object sender, EventArgs e)
        {
            try
            {
                // When the flag is set, the query is skipped and the form closes straight away.
                if (Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError)
                {
                    DataRow[] row = dtLang.Select("ControlName='A0092'");
                    string DataBaseIsException = row.Length > 0 ? row[0]["ControlText"].ToString() : "数据库连接异常";
                    MessageBox.Show(DataBaseIsException);
                    this.Close();
                    return;
                }

                BindFormulas();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvFormula_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Double-clicks that leave no row selected do nothing.
                if (dgvFormula.SelectedRows.Count <= 0) return;

                FormulaRecheckModel model = new FormulaRecheckModel();
                // FGUID is bound to the GUID field of the formula table.
                model.FormulaGuid = dgvFormula.SelectedRows[0].Cells["FGUID"].Value.ToString();
                // An empty cell gives DBNull, which takes a tolerance of 0.
                model.Tolerance = dgvFormula.SelectedRows[0].Cells["Tolerance"].Value != DBNull.Value ? Convert.ToDecimal(dgvFormula.SelectedRows[0].Cells["Tolerance"].Value) : 0;
                string FormulaCode = dgvFormula.SelectedRows[0].Cells["FormulaCode"].Value.ToString();

                // Any existing parameter row blocks the add, so a formula never gets a second set.
                DataTable dt = bFormulaRecheck.GetFormulaRecheckParams(model.FormulaGuid);
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow[] row = dtLang.Select("ControlName='A0093'");
                    string AlreadySetParameters = row.Length > 0 ? row[0]["ControlText"].ToString() : "配方已设置复称参数";
                    MessageBox.Show(AlreadySetParameters);

                    return;
                }

                // The event fires only when the add returns true, and it carries the code rather
                // than the guid; the form stays open.
                bool added = bFormulaRecheck.AddFormulaRecheckParams(model);
                if (added)
                {
                    if (FormulaSelectEvent != null)
                        FormulaSelectEvent(FormulaCode);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void BindFormulas()
        {
            try
            {
                dtFormulas = bFormulaRecheck.GetFormulas();
                dgvFormula.AutoGenerateColumns = false;
                dgvFormula.DataSource = dtFormulas;
            }
            catch (Exception ex)
            {
                // The exception goes to the Load handler, which shows its message.
                throw ex;
            }
        }

        private void txtFormula_TextChanged(object sender, EventArgs e)
        {
            string searchStr = txtFormula.Text.Trim();
            // Empty or blank input brings back the full unfiltered table.
            if (string.IsNullOrEmpty(searchStr))
            {
                dgvFormula.DataSource = dtFormulas;
                return;
            }

            StringBuilder escaped = new StringBuilder();
            foreach (char ch in searchStr)
            {
                // The LIKE wildcards and brackets are wrapped in brackets so they match literally,
                // and a quote is doubled so the literal stays closed: A*1 becomes A[*]1 in
                // FormulaCode like '%A[*]1%'.
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']') escaped.Append('[').Append(ch).Append(']');
                else if (ch == '\'') escaped.Append("''");
                else escaped.Append(ch);
            }

            // The view wraps dtFormulas, so the full list stays whole for the next change.
            DataView dv = new DataView(dtFormulas);
            dv.RowFilter = "FormulaCode like '%" + escaped + "%'";
            dgvFormula.DataSource = dv;
        }
    }
}
