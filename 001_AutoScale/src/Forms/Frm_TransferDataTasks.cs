/*
 * Lists upload-queue tasks in a grid and lets the user resubmit one by hand. The field
 * uploadTasksModel holds the current filter: Load and the Query button each replace it, then call
 * dgvTransferDataBind, which reads matching tasks through bm. A right-click on a data cell selects
 * that row and opens cms_TransferData. Its menu item resends the row's Parameter1 through a
 * business call chosen by TaskCode, writes the outcome back through bm.UpdateUploadTasks, and
 * reloads the grid with the same filter. Message text comes from dtLang rows keyed by ControlName,
 * with built-in text used when no row matches.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using AutoScale.Model;
using AutoScale.BLL;
using AutoScale.BLL.Forms;
using Common;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    public partial class frm_TransferDataTasks : FrmTemp1
    {
        /// <summary>
        /// Serves both the task query and the status update after a resubmission.
        /// </summary>
        B_TransferDataWS bm = new B_TransferDataWS();
        /// <summary>
        /// Filter passed to GetUploadTasks; it is replaced before each rebind, so a refresh after a
        /// transfer reuses the last query.
        /// </summary>
        UploadTasksModel uploadTasksModel = new UploadTasksModel();
        public frm_TransferDataTasks()
        {
            InitializeComponent();
        }

        private void frm_TransferData_Load(object sender, EventArgs e)
        {
            try
            {
                //绑定combobox
                bindCB();
                // Only IsFinished is set here, so the first list is not limited by task code or by
                // the date pickers.
                uploadTasksModel = new UploadTasksModel();
                uploadTasksModel.IsFinished = cbFinished.Checked ? true : false;
                dgvTransferDataBind();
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
                // SelectedValue can be null while the list has no selection, and int.Parse would
                // throw on it.
                if (cbDateRange.SelectedValue == null) { return; }
                int day = int.Parse(cbDateRange.SelectedValue.ToString());
                // WordCode is read as a day count that includes today. For day = 7, From is
                // midnight six days ago and To is today at 23:59:59. For day = 1 the range is
                // today only.
                this.dtpFrom.Value = DateTime.Now.AddDays(-(day - 1)).Date;
                this.dtpTo.Value = DateTime.Now.AddDays(1).Date.AddSeconds(-1);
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
                uploadTasksModel = new UploadTasksModel();
                uploadTasksModel.TaskCode = this.txtTaskCode.Text.Trim();
                // Both bounds are formatted to the minute, so the 23:59:59 set by the range combo
                // is sent as 23:59.
                uploadTasksModel.FinishTimeFrom = this.dtpFrom.Value.ToString("yyyy-MM-dd HH:mm");
                uploadTasksModel.FinishTimeTo = this.dtpTo.Value.ToString("yyyy-MM-dd HH:mm");
                uploadTasksModel.IsFinished = cbFinished.Checked ? true : false;
                dgvTransferDataBind();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvTransferData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Negative indices mean a header cell, which gets no menu.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    // A click on an unselected row moves the selection to that row, so the menu
                    // always acts on the row under the cursor.
                    if (!dgvTransferData.Rows[e.RowIndex].Selected)
                    {
                        dgvTransferData.ClearSelection();
                        dgvTransferData.Rows[e.RowIndex].Selected = true;
                    }
                    //当多行选中，不让设置Grid.CurrentCell的值，否则之前选的多行就没了
                    if (dgvTransferData.SelectedRows.Count == 1)
                    {
                        dgvTransferData.CurrentCell = dgvTransferData.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }
                    // MousePosition is in screen coordinates, which is what this Show overload
                    // takes.
                    cms_TransferData.Show(MousePosition.X, MousePosition.Y);
                }
            }
        }

        private void tsmiTransfer_Click(object sender, EventArgs e)
        {
            try
            {
                bool blReturn = false;
                ArrayList strListLog = new ArrayList();

                if (dgvTransferData.SelectedRows.Count > 0)
                {
                    // Only the first selected row is processed. The grid has MultiSelect off, so
                    // this is the clicked row.
                    string id = dgvTransferData.SelectedRows[0].Cells["id"].Value.ToString();
                    bool blIsFinished = Convert.ToBoolean(dgvTransferData.SelectedRows[0].Cells["IsFinished"].Value.ToString());
                    string strTaskCode = dgvTransferData.SelectedRows[0].Cells["TaskCode"].Value.ToString();
                    string strSendData1 = dgvTransferData.SelectedRows[0].Cells["Parameter1"].Value.ToString();
                    string strSendData2 = dgvTransferData.SelectedRows[0].Cells["Parameter2"].Value.ToString();
                    string strSendData3 = dgvTransferData.SelectedRows[0].Cells["Parameter3"].Value.ToString();
                    string strSendData4 = dgvTransferData.SelectedRows[0].Cells["Parameter4"].Value.ToString();
                    string strSendData5 = dgvTransferData.SelectedRows[0].Cells["Parameter5"].Value.ToString();
                    // A finished task is refused before anything is logged or sent.
                    if (blIsFinished)
                    {
                        DataRow[] dr = dtLang.Select("ControlName='W0764'");
                        string strText = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "上报数据队列已完成，不可再上报";
                        MessageBox.Show(strText);
                        return;
                    }
                    #region 记录日志
                    strListLog.Clear();
                    strListLog.Add(string.Format("******TaskID-{0}，TaskCode-{1}，上传数据队列，执行开始******", id, strTaskCode));
                    Log.GetIns().WriteReadmeLog(strListLog, Log.LogType.INFORM_MES, strTaskCode);
                    #endregion
                    // Only three task codes are handled. For any other code blReturn stays false,
                    // so the task is logged and marked as failed.
                    if (strTaskCode.Equals("WorkOrderAdd"))
                    {
                        // The false argument is passed to each business call. Its meaning is
                        // defined in those classes.
                        blReturn = new B_WorkOrder().AddMESWorkOrder(strSendData1, false);
                    }
                    else if (strTaskCode.Equals("WorkOrderUpt"))
                    {
                        blReturn = new B_WorkOrder().UpdateMESWorkOrder(strSendData1, false);
                    }
                    else if (strTaskCode.Equals("WeighingRecordAdd"))
                    {
                        blReturn = new B_WeighingRecord().AddMESWeighingRecord(strSendData1, false);
                    }
                    #region 记录日志
                    strListLog.Clear();
                    strListLog.Add(string.Format("TaskID-{0}，TaskCode-{1}，上传数据队列，执行结束，执行结果：{2}", id, strTaskCode, blReturn.ToString()));
                    Log.GetIns().WriteReadmeLog(strListLog, Log.LogType.INFORM_MES, strTaskCode);
                    #endregion
                    if (blReturn)
                    {
                        // An empty second argument records success and "Fail" records failure. The
                        // log line after each update notes that the queue status was updated.
                        bm.UpdateUploadTasks(id, "");
                        #region 记录日志
                        strListLog.Clear();
                        strListLog.Add(string.Format("******TaskID-{0}，TaskCode-{1}，上传数据队列，执行成功，更新队列状态完成******", id, strTaskCode));
                        Log.GetIns().WriteReadmeLog(strListLog, Log.LogType.INFORM_MES, strTaskCode);
                        #endregion
                        DataRow[] dr = dtLang.Select("ControlName='M025'");
                        string strText = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行成功";
                        MessageBox.Show(strText);
                    }
                    else
                    {
                        bm.UpdateUploadTasks(id, "Fail");
                        #region 记录日志
                        strListLog.Clear();
                        strListLog.Add(string.Format("******TaskID-{0}，TaskCode-{1}，上传数据队列，执行失败，更新队列状态完成******", id, strTaskCode));
                        Log.GetIns().WriteReadmeLog(strListLog, Log.LogType.INFORM_MES, strTaskCode);
                        #endregion
                        DataRow[] dr = dtLang.Select("ControlName='W0172'");
                        string strText = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行失败";
                        MessageBox.Show(strText);
                    }
                    // Reloads even after a failure, so the grid shows the new status written by
                    // UpdateUploadTasks.
                    dgvTransferDataBind();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 绑定combobox
        /// </summary>
        private void bindCB()
        {
            try
            {
                B_WordBank bWordBank = new B_WordBank();
                this.cbDateRange.DisplayMember = "WordName";
                this.cbDateRange.ValueMember = "WordCode";
                // Values come from the "DateRange" word bank, ordered by WordCode. Each WordCode
                // must parse as an integer day count for cbDateRange_SelectedIndexChanged.
                DataTable dt = bWordBank.GetWords("DateRange", (Int32)WordBankOrderBy.WordCode);
                this.cbDateRange.DataSource = dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void dgvTransferDataBind()
        {
            try
            {
                DataTable dtModel = bm.GetUploadTasks(uploadTasksModel);
                this.dgvTransferData.AutoGenerateColumns = false;
                // DataSource is cleared first, so an empty result leaves the grid blank rather
                // than showing the previous rows.
                this.dgvTransferData.DataSource = null;
                if (dtModel.Rows.Count > 0)
                {
                    // Automatic column generation stays off, so rows bind only to the designer
                    // columns through their DataPropertyName.
                    this.dgvTransferData.AutoGenerateColumns = false;
                    this.dgvTransferData.DataSource = dtModel;
                }
            }
            catch (Exception)
            {
                // Errors go back to the caller, whose own catch shows the message.
                throw;
            }
        }
    }
}
