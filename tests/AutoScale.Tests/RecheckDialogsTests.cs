/*
 * Drives the formula recheck dialogs on a reset database through FormDriver and compares the
 * database with the grids and with the message boxes the watcher records. Each test gets a new
 * instance, so the constructor resets the data and a new watcher starts. Dispose stops the watcher
 * and disposes every form still open, including dialogs a test left behind.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutoScale.BLL.DAL;
using AutoScale.Forms;
using MySqlConnector;
using Xunit;

namespace AutoScale.Tests
{
    [Collection("Database")]
    public class RecheckDialogsTests : IDisposable
    {
        /// <summary>
        /// The watcher answers OK by default. The delete test switches it to Yes to confirm.
        /// </summary>
        private readonly MessageBoxWatcher boxes = new MessageBoxWatcher();

        public RecheckDialogsTests()
        {
            TestDatabase.Reset();
        }

        public void Dispose()
        {
            boxes.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
        }

        /// <summary>
        /// Looks up a recheck parameter column through the formula's GUID by formula code. The
        /// delete test expects null once the row is gone.
        /// </summary>
        private static object Param(string formulaCode, string column)
        {
            return DbHelper.Scalar("SELECT p." + column + " FROM FormulaRecheckParam p JOIN Formula f ON f.GUID = p.FormulaGuid WHERE f.FormulaCode = @c",
                new MySqlParameter("@c", formulaCode));
        }

        [Fact]
        public void ParamSetAddsThroughFormulaSelectAndRefusesASecondParameterForTheSameFormula()
        {
            var frm = new frm_FormulaRecheckParamSet();
            frm.Show();
            var dgv = FormDriver.Get<DataGridView>(frm, "dgvFormulaRecheckParam");
            Assert.Single(dgv.Rows.Cast<DataGridViewRow>());

            foreach (string code in new[] { "F002", "F001" })
            {
                // The handler is registered before the add click, because that click is what shows
                // the select form. The handler picks the code and double-clicks the row.
                FormDriver.WhenShown<frm_FormulaSelect>(fs =>
                {
                    FormDriver.Select(FormDriver.Get<DataGridView>(fs, "dgvFormula"), "FormulaCode", code);
                    FormDriver.Click(fs, "dgvFormula_CellMouseDoubleClick");
                });
                FormDriver.Click(frm, "tsmiAdd_Click");
            }

            // F002 is added with a tolerance of 0.020. Adding F001, which already has a parameter,
            // is refused with the one recorded box, so the grid ends with two rows and F002
            // selected.
            Assert.Equal(0.020m, Convert.ToDecimal(Param("F002", "Tolerance")));
            Assert.Equal(2, dgv.Rows.Count);
            Assert.Equal("F002", dgv.SelectedRows[0].Cells["FormulaCode"].Value);
            Assert.Equal(new[] { "配方已设置复称参数" }, boxes.Texts);
        }

        [Fact]
        public void ParamSetRefusesABadToleranceSavesAGoodOneTogglesAndDeletes()
        {
            var frm = new frm_FormulaRecheckParamSet();
            int events = 0;
            frm.FormulaRecheckParamEvent += () => events++;
            frm.Show();
            var dgv = FormDriver.Get<DataGridView>(frm, "dgvFormulaRecheckParam");

            // An empty tolerance is refused with a box and the database keeps 0.015.
            dgv.Rows[0].Cells["Tolerance"].Value = DBNull.Value;
            FormDriver.Click(frm, "tsmiSave_Click");
            Assert.Equal(new[] { "请输入正确格式的超差值" }, boxes.Texts);
            Assert.Equal(0.015m, Convert.ToDecimal(Param("F001", "Tolerance")));

            dgv.Rows[0].Cells["Tolerance"].Value = 0.025m;
            // Without committing the edit to the data source, the save would not see 0.025.
            frm.BindingContext[dgv.DataSource].EndCurrentEdit(); // as leaving the edited row does
            FormDriver.Click(frm, "tsmiSave_Click");
            Assert.Equal(0.025m, Convert.ToDecimal(Param("F001", "Tolerance")));

            FormDriver.Select(dgv, "FormulaCode", "F001");
            FormDriver.Click(frm, "tsmiRecheck_Click");
            // Toggling switches IsRecheck to false.
            Assert.False(Convert.ToBoolean(Param("F001", "IsRecheck")));

            boxes.Answer = DialogResult.Yes;
            FormDriver.Select(dgv, "FormulaCode", "F001");
            FormDriver.Click(frm, "tsmiDelete_Click");
            Assert.Null(Param("F001", "id"));
            Assert.Empty(dgv.Rows.Cast<DataGridViewRow>());
            // The good save, the toggle and the delete each raised the event; the refused save
            // raised none.
            Assert.Equal(3, events);
        }

        [Fact]
        public void FormulaSelectListsAndFiltersByCode()
        {
            var frm = new frm_FormulaSelect();
            frm.Show();
            var dgv = FormDriver.Get<DataGridView>(frm, "dgvFormula");
            // Of the three formulas, only F103 is left once the code filter is set to F1.
            Assert.Equal(3, dgv.Rows.Count);

            FormDriver.Get<TextBox>(frm, "txtFormula").Text = "F1";
            Assert.Equal(new object[] { "F103" }, dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["FormulaCode"].Value));
        }

        [Fact]
        public void RecheckRecordQueriesByCodeBarcodeAndTimeAndExportsTheVisibleColumns()
        {
            var frm = new frm_FormulaRecheckRecord();
            frm.Show();
            var dgv = FormDriver.Get<DataGridView>(frm, "dgvFormulaRecheckRecord");
            // The grid may fill after Show returns, so WaitFor pumps messages until the expected
            // count is reached. The default date range gives 2 rows and the "30" range gives 3.
            MessageBoxWatcher.WaitFor(() => dgv.Rows.Count == 2);
            Assert.Equal(2, dgv.Rows.Count);

            var range = FormDriver.Get<ComboBox>(frm, "cbDateRange");
            range.SelectedValue = "30";
            MessageBoxWatcher.WaitFor(() => dgv.Rows.Count == 3);
            Assert.Equal(3, dgv.Rows.Count);

            FormDriver.Get<TextBox>(frm, "txtFormulaCode").Text = "F001";
            // The code F001 combined with the barcode text -002 narrows the query to one record.
            FormDriver.Get<TextBox>(frm, "txtCompleteBarcode").Text = "-002";
            FormDriver.Click(frm, "btnQuery_Click");
            MessageBoxWatcher.WaitFor(() => dgv.Rows.Count == 1);
            Assert.Equal("WO20261201-002", dgv.Rows[0].Cells["CompleteBarcode"].Value);

            string folder = Path.Combine("WorkOrderCompletion", "Export");
            // The export folder is relative to the current directory. It is emptied first so that
            // exactly one file named after the form's title can be found.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            FormDriver.Click(frm, "btnExport_Click");
            string[] lines = File.ReadAllLines(Directory.GetFiles(folder, frm.Text + "*.csv").Single());
            Assert.Equal("配方编号,配方名称,配方重量(kg),超差(kg),批次条码,完工批次,完工重量(kg),复称重量(kg),复称时间", lines[0]);
            Assert.StartsWith("F001,甜味配方,1.500,0.015,WO20261201-002,2,1.507,1.509,", lines[1]);
            Assert.Equal(new[] { "执行成功" }, boxes.Texts);
        }
    }
}
