/*
 * Builds a grid form around two delegates. getRows fills the grid on load and after each save.
 * When saveRows is given, a Save menu appears and only the editColumn column can be edited.
 * Modified rows go to saveRows, the grid reloads, and then AfterSave notifies subscribers.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace AutoScale.Forms.frmTemplates
{
    /// <summary>
    /// 菜单窗体模板：一个表格显示一张表的行；给了保存方法的窗体可改 editColumn 列，
    /// “保存”后写回修改的行，重新读取，并以 doDelegCommon 通知调用者
    /// </summary>
    public class FrmGridTemp : FrmTemp1
    {
        protected DataGridView dgvRows;
        private Func<DataTable> getRows;
        private Action<DataTable> saveRows;
        private string editColumn;

        public FrmGridTemp(string text, Func<DataTable> getRows, Action<DataTable> saveRows = null, string editColumn = null)
        {
            this.getRows = getRows;
            this.saveRows = saveRows;
            this.editColumn = editColumn;
            // The subclass type name becomes the form Name. It serves as the key for translated
            // text and is the value passed by AfterSave.
            Name = GetType().Name;
            Text = text;
            ClientSize = new System.Drawing.Size(800, 450);
            StartPosition = FormStartPosition.CenterParent;

            dgvRows = new DataGridView();
            dgvRows.Name = "dgvRows";
            dgvRows.Dock = DockStyle.Fill;
            dgvRows.AllowUserToAddRows = false;
            dgvRows.AllowUserToDeleteRows = false;
            Controls.Add(dgvRows);
            if (saveRows != null)
            {
                MenuStrip msMenu = new MenuStrip();
                ToolStripMenuItem tsmiSave = new ToolStripMenuItem("保存");
                tsmiSave.Name = "tsmiSave";
                tsmiSave.Click += tsmiSave_Click;
                msMenu.Items.Add(tsmiSave);
                Controls.Add(msMenu);
            }
            Load += FrmGridTemp_Load;
        }

        private void FrmGridTemp_Load(object sender, EventArgs e)
        {
            try
            {
                BindRows();
                // Runs after binding because the grid columns exist only once DataSource is set,
                // and their headers are translated from them.
                SetLanguage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void BindRows()
        {
            dgvRows.DataSource = getRows();
            foreach (DataGridViewColumn col in dgvRows.Columns)
            {
                // With no editColumn, every column name differs from null, so the whole grid is
                // read-only.
                col.ReadOnly = col.Name != editColumn;
            }
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                dgvRows.EndEdit();
                // Commits the current row's pending edit into the DataTable. Without this, the
                // last edited row would be missing from GetChanges.
                BindingContext[dgvRows.DataSource].EndCurrentEdit();
                DataTable dtChanges = ((DataTable)dgvRows.DataSource).GetChanges(DataRowState.Modified);
                // Null means no row was modified, so nothing is saved and no one is notified.
                if (dtChanges == null) return;
                saveRows(dtChanges);
                // Reloading replaces the table, so changes already saved are not picked up again
                // by the next GetChanges.
                BindRows();
                AfterSave();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 保存后通知调用者
        /// </summary>
        protected virtual void AfterSave()
        {
            OnDelegCommon(Name);
        }
    }
}
