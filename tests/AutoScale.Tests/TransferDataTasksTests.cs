using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutoScale.BLL.DAL;
using AutoScale.Forms;
using MesService;
using MySqlConnector;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// The MES upload queue (frm_TransferDataTasks), re-sending through the MES stand-in.
    /// </summary>
    [Collection("Database")]
    public class TransferDataTasksTests : IDisposable
    {
        private readonly string record = Path.Combine(Path.GetTempPath(), "MesRequests-" + Guid.NewGuid() + ".log");
        private readonly MesServer mes;
        private frm_TransferDataTasks form;
        private MessageBoxWatcher boxes;

        public TransferDataTasksTests()
        {
            TestDatabase.Reset();
            mes = new MesServer(new Uri(ConfigurationManager.AppSettings["MESServiceUrl"]).Port, record);
            mes.Start();
        }

        public void Dispose()
        {
            mes.Stop();
            File.Delete(record);
        }

        [Fact]
        public void QueueListsUnfinishedTasksAndFiltersByCodeFlagAndFinishTime()
        {
            WithForm(() =>
            {
                // By default only unfinished tasks (2 to 7) are listed. Task 1 is the only
                // finished one.
                Assert.Equal(new[] { "2", "3", "4", "5", "6", "7" }, Ids());
                Query(false, "WorkOrderAdd");
                Assert.Equal(new[] { "2", "3" }, Ids());
                Query(true, "");    // the date range is today, as the first range item set it
                Assert.Equal(new[] { "1" }, Ids());
                // Moving the range past today hides task 1, so the finished list filters on finish
                // time.
                Get<DateTimePicker>("dtpFrom").Value = DateTime.Today.AddDays(1);
                Get<DateTimePicker>("dtpTo").Value = DateTime.Today.AddDays(2);
                Query(true, "");
                Assert.Empty(Ids());
            });
        }

        [Theory]
        [InlineData("2", "WorkOrderAdd")]
        [InlineData("4", "WorkOrderUpt")]
        [InlineData("5", "WeighingRecordAdd")]
        public void ResentTaskReachesTheMesAndShowsFinished(string id, string code)
        {
            // Parameter1 is the body the re-send must post unchanged.
            string data = Task(id)["Parameter1"].ToString();
            // The log path is taken before the form runs, so the file is read only after the form
            // is closed.
            string logFile = global::Common.Log.GetIns().GetLogFile(global::Common.Log.LogType.INFORM_MES);
            WithForm(() =>
            {
                Assert.Equal("执行成功", Transfer(id));
                Assert.Contains("POST /" + code + " application/json; charset=utf-8 -> 200" + Environment.NewLine + data, Received());
                // A successful re-send removes the task from the unfinished list, and it then
                // shows in the finished list with a finish time.
                Assert.DoesNotContain(id, Ids());
                Query(true, "");
                DataGridViewRow row = Row(id);
                Assert.Equal(true, row.Cells["IsFinished"].Value);
                Assert.NotEqual("", row.Cells["FinishTime"].FormattedValue);
            });
            string log = File.ReadAllText(logFile);
            Assert.Contains("TaskID-" + id + "，TaskCode-" + code + "，上传数据队列，执行成功", log);
        }

        [Fact]
        public void FinishedTaskIsRefusedBeforeAnythingIsSent()
        {
            object finishTime = Task("1")["FinishTime"];
            WithForm(() =>
            {
                Query(true, "");
                // A finished task is refused before any request is made, and its stored FinishTime
                // stays as it was.
                Assert.Equal("上报数据队列已完成，不可再上报", Transfer("1"));
            });
            Assert.Equal("", Received());
            Assert.Equal(finishTime, Task("1")["FinishTime"]);
        }

        [Fact]
        public void UnknownTaskCodeFailsWithoutSendingAndIsMarkedFail()
        {
            WithForm(() =>
            {
                // Task 7's code matches no MES call, so it fails locally and is marked "Fail"
                // while staying unfinished.
                Assert.Equal("执行失败", Transfer("7"));
                Assert.Equal("Fail", Row("7").Cells["Notes"].Value);
            });
            Assert.Equal("", Received());
            Assert.Equal(false, Task("7")["IsFinished"]);
        }

        [Fact]
        public void TaskTheMesRefusesIsMarkedFail()
        {
            WithForm(() => Assert.Equal("执行失败", Transfer("6")));
            Assert.Contains("POST /WorkOrderUpt application/json; charset=utf-8 -> 400", Received());
            Assert.Equal("Fail", Task("6")["Notes"]);
            Assert.Equal(false, Task("6")["IsFinished"]);
        }

        private void WithForm(Action test)
        {
            // The fields are reassigned for each form, so the helpers always act on the form and
            // watcher currently open.
            using (boxes = new MessageBoxWatcher())
            using (form = new frm_TransferDataTasks())
            {
                form.Show();
                test();
            }
        }

        private T Get<T>(string name)
        {
            return FormDriver.Get<T>(form, name);
        }

        private string[] Ids()
        {
            return Get<DataGridView>("dgvTransferData").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["id"].Value.ToString()).ToArray();
        }

        private DataGridViewRow Row(string id)
        {
            return Get<DataGridView>("dgvTransferData").Rows.Cast<DataGridViewRow>().Single(r => r.Cells["id"].Value.ToString() == id);
        }

        private void Query(bool finished, string code)
        {
            Get<CheckBox>("cbFinished").Checked = finished;
            Get<TextBox>("txtTaskCode").Text = code;
            Get<Button>("btnQuery").PerformClick();
        }

        /// <summary>
        /// Selects the task's row, as the right-click does, and runs the menu's re-send; returns the message shown.
        /// </summary>
        private string Transfer(string id)
        {
            FormDriver.Select(Get<DataGridView>("dgvTransferData"), "id", id);
            // Invokes the menu item's click handler by its name on the form, after the row has
            // been selected as the right-click would select it.
            FormDriver.Click(form, "tsmiTransfer_Click");
            return boxes.Texts.Last();
        }

        private string Received()
        {
            return File.Exists(record) ? File.ReadAllText(record) : "";
        }

        private static DataRow Task(string id)
        {
            // Rows[0] throws if the id is not in UploadTasks.
            return DbHelper.GetTable("SELECT * FROM UploadTasks WHERE id = @id", new MySqlParameter("@id", id)).Rows[0];
        }
    }
}
