/*
 * Lets the user search recheck-weighing records by formula code, batch barcode and a time range,
 * shows them in a grid and exports the shown columns to CSV. On load the range list is filled from
 * the word bank. Choosing a range sets both date pickers and starts a query. The query runs in a
 * background task and binds its result on the UI thread, where a shared query counter decides
 * whether the result is stored. Export reads the rows back from the grid, not from the stored
 * table.
 */
using AutoScale.BLL;
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;
using AutoScale.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AutoScale.Forms
{
    public partial class frm_FormulaRecheckRecord : FrmTemp1
    {
        /// <summary>
        /// Holds the result of the last query started; it is set and bound to the grid on the UI
        /// thread.
        /// </summary>
        private DataTable dtFormulaRecheckRecord;

        /// <summary>
        /// Number of the last query started; the result of an earlier query that ends later is not
        /// bound.
        /// </summary>
        private int queryCount;

        private B_FormulaRecheck bFormulaRecheck = new B_FormulaRecheck();
        public frm_FormulaRecheckRecord()
        {
            InitializeComponent();
        }

        private void frm_FormulaRecheckRecord_Load(object sender, EventArgs e)
        {
            try
            {
                BindDateRange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void cbDateRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedValue can be null while the list is empty or still being bound; no query
                // runs then.
                if (cbDateRange.SelectedValue == null) return;

                int day = int.Parse(cbDateRange.SelectedValue.ToString());
                // The range covers day calendar days ending today: with day = 7, From is midnight
                // six days ago and To is today at 23:59:59; day = 1 gives today only.
                dtpFrom.Value = DateTime.Now.AddDays(-(day - 1)).Date;
                dtpTo.Value = DateTime.Now.AddDays(1).Date.AddSeconds(-1);

                // The handler ignores its arguments, so it is called directly with nulls to reuse
                // the query path.
                btnQuery_Click(null, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // The button stays disabled until a result is bound, but a range change can still
                // start another query meanwhile.
                btnQuery.Enabled = false;
                int queryNo = ++queryCount;
                #region 查询
                var query = new Task(() =>
                {
                    DataTable dt = null;
                    // dt keeps whatever the delegate handed to frmWaitingBox assigned, and stays
                    // null if it never ran.
                    frmWaitingBox f = new frmWaitingBox(delegate
                    {
                        dt = bFormulaRecheck.GetFormulaRecheckRecord(txtFormulaCode.Text.Trim(),
                            txtCompleteBarcode.Text.Trim(), dtpFrom.Value, dtpTo.Value);
                    });

                    // Invoke runs the binding on the UI thread and makes the task wait until it is
                    // done.
                    dgvFormulaRecheckRecord.Invoke(new Action(delegate
                    {
                        // A late older query rebinds the table already stored instead of its own
                        // dt, so the grid ends with the newest query's rows.
                        if (queryNo == queryCount) dtFormulaRecheckRecord = dt;
                        // With auto-generation off, only the designer columns appear, matched to
                        // table fields through DataPropertyName.
                        dgvFormulaRecheckRecord.AutoGenerateColumns = false;
                        dgvFormulaRecheckRecord.DataSource = dtFormulaRecheckRecord;

                        btnQuery.Enabled = true;
                    }));
                });
                // The handler returns at once; its catch covers only creating and starting the
                // task.
                query.Start();
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                string dateTime = DateTime.Now.ToString("yyMMddHHmmss");

                B_Common bll = new B_Common();
                DataTable dataTable = bll.GetDgvToTable(this.dgvFormulaRecheckRecord);
                if (dataTable.Rows.Count > 0)
                {
                    int count = dataTable.Columns.Count;
                    // The loop runs from the last column down, so a removal never shifts a column
                    // not yet visited.
                    for (int i = count; i > 0; i--)
                    {
                        DataColumn dataColumn = dataTable.Columns[i - 1];
                        // Only columns shown in the grid are kept, and each gets the grid header
                        // text as its CSV caption.
                        if (this.dgvFormulaRecheckRecord.Columns.Contains(dataColumn.ColumnName) && this.dgvFormulaRecheckRecord.Columns[dataColumn.ColumnName].Visible)
                        {
                            dataColumn.Caption = this.dgvFormulaRecheckRecord.Columns[dataColumn.ColumnName].HeaderText;
                        }
                        else
                        {
                            dataTable.Columns.Remove(dataColumn);
                        }
                    }

                    Common.CSVFileHelper csv = new Common.CSVFileHelper();
                    // The file name is the form title plus a yyMMddHHmmss stamp, in an Export
                    // folder under the configured path; a missing setting throws here and its
                    // message is shown.
                    csv.SaveCSV_EncodingDefault(dataTable, System.Configuration.ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString()
                        + "\\Export" + "\\" + this.Text + dateTime + ".csv");

                    DataRow[] rows = dtLang.Select("ControlName='W0140'");
                    string ExportSuccessfully = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功";
                    MessageBox.Show(ExportSuccessfully);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void BindDateRange()
        {
            try
            {
                B_WordBank bWordBank = new B_WordBank();
                cbDateRange.DisplayMember = "WordName";
                cbDateRange.ValueMember = "WordCode";
                // The display and value members are set first so that SelectedValue is already the
                // code if setting DataSource selects an item and raises SelectedIndexChanged,
                // which can start the first query.
                cbDateRange.DataSource = bWordBank.GetWords("DateRange", (int)WordBankOrderBy.WordCode);
            }
            catch (Exception ex)
            {
                // The exception goes to the Load handler, which shows its message.
                throw ex;
            }
        }
    }
}
