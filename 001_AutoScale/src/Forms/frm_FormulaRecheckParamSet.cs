/*
 * Lets the user maintain the list of formulas used for recheck weighing. The grid shows every row
 * returned by B_FormulaRecheck, and Tolerance is the only visible column that can be edited. A
 * context menu adds, deletes, saves, or changes a row's recheck state. Each action goes through
 * the business object and then calls BindFormulaRecheckParams, which reloads the whole table and
 * reselects rows. Save, delete and recheck then raise FormulaRecheckParamEvent. User messages are
 * looked up in dtLang by key, with a fixed Chinese text used when the key is missing.
 */
using AutoScale.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AutoScale.Forms
{
    public partial class frm_FormulaRecheckParamSet : frmTemplates.FrmTemp1
    {
        public delegate void FormulaRecheckParamArgs();
        /// <summary>
        /// Carries no arguments, so subscribers learn only that something changed and must reload
        /// their own data.
        /// </summary>
        public event FormulaRecheckParamArgs FormulaRecheckParamEvent;

        /// <summary>
        /// Each bind replaces this table with a fresh fetch, and Save reads row states from
        /// whichever instance is current.
        /// </summary>
        DataTable dtFormulaRecheckParams = new DataTable();
        BLL.Forms.B_FormulaRecheck bFormulaRecheck = new BLL.Forms.B_FormulaRecheck();
        
        public frm_FormulaRecheckParamSet()
        {
            InitializeComponent();
        }

        private void frm_FormulaRecheckParamSet_Load(object sender, EventArgs e)
        {
            try
            {
                // When the database is flagged as failed, the form shows a message and closes
                // before any query is attempted.
                if (global::AutoScale.Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError)
                {
                    DataRow[] drlanguageMessage = dtLang.Select("ControlName='A0092'");
                    string DataBaseError = (drlanguageMessage.Length > 0) ? drlanguageMessage[0]["ControlText"].ToString() : "数据库连接异常";
                    MessageBox.Show(DataBaseError);
                    Close();
                    return;
                }
                BindFormulaRecheckParams();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits a cell that is still being edited into the DataTable; without
                // it, the last typed tolerance would be neither checked nor marked Modified.
                this.Validate();
                foreach (DataGridViewRow dgvr in dgvFormulaRecheckParam.Rows)
                {
                    if (!dgvr.IsNewRow)
                    {
                        // Every row is checked before anything is sent, so one bad tolerance stops
                        // the whole save and nothing is written.
                        if (dgvr.Cells["Tolerance"].Value == null || !new Common.Mtd().isFloat(dgvr.Cells["Tolerance"].Value.ToString()))
                        {
                            DataRow[] drlanguageMessage = dtLang.Select("ControlName='W0050'");
                            string ToleranceFormatError = (drlanguageMessage.Length > 0) ? drlanguageMessage[0]["ControlText"].ToString() : "请输入正确格式的超差值";
                            MessageBox.Show(ToleranceFormatError);
                            return;
                        }
                    }
                }
                List<FormulaRecheckModel> lstObjs = new List<FormulaRecheckModel>();
                FormulaRecheckModel dr = new FormulaRecheckModel();
                // This view lists only rows whose state is Modified, so only edited tolerances
                // are sent; rows added or deleted in the table are not included.
                DataView modifiedRows = new DataView(dtFormulaRecheckParams);
                modifiedRows.RowStateFilter = DataViewRowState.ModifiedCurrent;
                foreach (DataRowView row in modifiedRows)
                {
                    dr = new FormulaRecheckModel();
                    // Only id and Tolerance go to the business object; the other columns of the
                    // row are not part of the update.
                    dr.id = Convert.ToInt32(row["id"].ToString());
                    dr.Tolerance = Convert.ToDecimal(row["Tolerance"].ToString());
                    lstObjs.Add(dr);
                }
                bFormulaRecheck.SaveFormulaRecheckParams(lstObjs);

                // Rebinding discards the table whose edits were just sent and loads a fresh one.
                BindFormulaRecheckParams();
                //事件
                if (FormulaRecheckParamEvent != null)
                {
                    FormulaRecheckParamEvent();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void tsmiAdd_Click(object sender, EventArgs e)
        {
            try
            {
                frm_FormulaSelect frmFS = new frm_FormulaSelect();
                // The selection dialog reports the chosen code, and the grid reloads with that
                // code, so the matching row is selected instead of the recheck rows. Unlike save,
                // delete and recheck, no FormulaRecheckParamEvent is raised here.
                frmFS.FormulaSelectEvent += (string formulaCode) =>
                {
                    BindFormulaRecheckParams(formulaCode);
                };
                frmFS.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvFormulaRecheckParam.SelectedRows.Count <= 0) return;
                // The formula code is used only in the confirmation text; the record is deleted by
                // the hidden id column.
                string formulaCode = dgvFormulaRecheckParam.SelectedRows[0].Cells["FormulaCode"].Value.ToString();
                DataRow[] drlanguageMessage = dtLang.Select("ControlName='W0044'");
                string SureToDelFormula = (drlanguageMessage.Length > 0) ? drlanguageMessage[0]["ControlText"].ToString() : "确定删除配方:";
                if (MessageBox.Show(SureToDelFormula + formulaCode + "?", "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                FormulaRecheckModel dr = new FormulaRecheckModel();
                dr.id = Convert.ToInt32(dgvFormulaRecheckParam.SelectedRows[0].Cells["id"].Value.ToString());
                // A false result leaves the grid unchanged, raises nothing and shows no message.
                bool bStatus = bFormulaRecheck.DelFormulaRecheckParams(dr);
                if (bStatus)
                {
                    BindFormulaRecheckParams();
                    //事件
                    if (FormulaRecheckParamEvent != null)
                    {
                        FormulaRecheckParamEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiRecheck_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvFormulaRecheckParam.SelectedRows.Count <= 0) return;
                FormulaRecheckModel dr = new FormulaRecheckModel();
                dr.id = Convert.ToInt32(dgvFormulaRecheckParam.SelectedRows[0].Cells["id"].Value.ToString());
                // Only the id is passed, so UpdateRecheckState determines the new recheck state,
                // not this form.
                bool bStatus = bFormulaRecheck.UpdateRecheckState(dr);
                if (bStatus)
                {
                    BindFormulaRecheckParams();
                    //事件
                    if (FormulaRecheckParamEvent != null)
                    {
                        FormulaRecheckParamEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvFormulaRecheckParam_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Replaces the grid's default error dialog with the exception's message.
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// 绑定复称配方参数
        /// </summary>
        private void BindFormulaRecheckParams(string FormulaCode="")
        {
            try
            {
                // The filter argument is always empty, so the whole list is fetched; the
                // FormulaCode parameter only decides which rows get selected.
                dtFormulaRecheckParams = bFormulaRecheck.GetFormulaRecheckParams("");
                // Columns come from the designer and map by DataPropertyName; with auto-generation
                // off, extra table columns stay hidden.
                dgvFormulaRecheckParam.AutoGenerateColumns = false;
                dgvFormulaRecheckParam.DataSource = dtFormulaRecheckParams;
                if (!string.IsNullOrWhiteSpace(FormulaCode))
                {
                    foreach (DataGridViewRow dr in dgvFormulaRecheckParam.Rows)
                    {
                        if (dr.Cells["FormulaCode"].Value.ToString() == FormulaCode) dr.Selected = true;
                    }

                }
                else
                {
                    foreach (DataGridViewRow dr in dgvFormulaRecheckParam.Rows)
                    {
                        // Comparing the upper-cased text matches a boolean true ("True") or the
                        // strings "true" and "TRUE"; a DBNull flag gives "" and is left
                        // unselected.
                        if (dr.Cells["IsRecheck"].Value.ToString().ToUpper() == "TRUE") dr.Selected = true;
                    }

                }
                
            }
            catch
            {
                // Rethrows with the original stack trace, so the calling handler's catch shows the
                // message.
                throw;
            }
        }
    }
}
