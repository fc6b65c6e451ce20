/*
 * Loads the current language's control texts into dtLang and applies them to the form, its child
 * controls and grid column headers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL;

namespace AutoScale.Forms.frmTemplates
{
    /// <summary>
    /// 窗体模板：dtLang 为当前语言的界面文字（ControlName、ControlText），在子类 InitializeComponent 之前载入
    /// </summary>
    public class FrmTemp1 : FrmTemp
    {
        protected DataTable dtLang;

        public FrmTemp1()
        {
            dtLang = new DataTable();
            try
            {
                // This runs in the base constructor, which finishes before any derived constructor
                // body, so the texts are ready before derived controls are built.
                dtLang = new B_Language().GetLanguage(global::AutoScale.Common.Mtd.Language);
            }
            catch (Exception)
            {
                // 数据库连不上时无文字，窗体用各自的默认文字
                dtLang.Columns.Add("ControlName");
                // The columns are kept so that Select in GetText still works on an empty table and
                // returns no match.
                dtLang.Columns.Add("ControlText");
            }
        }

        /// <summary>
        /// 按 dtLang 设置窗体、控件与表格列标题的文字（键为控件或列的 Name）
        /// </summary>
        protected void SetLanguage()
        {
            SetText(this);
        }

        private void SetText(Control con)
        {
            string text = GetText(con.Name);
            if (text != null) con.Text = text;
            DataGridView dgv = con as DataGridView;
            if (dgv != null)
            {
                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    text = GetText(col.Name);
                    if (text != null) col.HeaderText = text;
                }
            }
            // Walks the whole control tree, so nested controls are translated too.
            foreach (Control child in con.Controls) SetText(child);
        }

        private string GetText(string controlName)
        {
            if (string.IsNullOrEmpty(controlName)) return null;
            // Quotes are doubled for the filter syntax, e.g. a'b becomes 'a''b'. Only the first
            // matching row is used.
            DataRow[] rows = dtLang.Select("ControlName='" + controlName.Replace("'", "''") + "'");
            return rows.Length > 0 ? rows[0]["ControlText"].ToString() : null;
        }
    }
}
