/*
 * Opens each listed menu form on a freshly reset database and checks that its grid has rows and
 * that no message box appeared. It then edits the first grid row of three grid forms, saves
 * through their tsmiSave menu item, and checks the stored values and the caller's event. The
 * Database collection keeps these tests from running in parallel with the other database tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutoScale.Common;
using AutoScale.BLL.DAL;
using AutoScale.Forms;
using AutoScale.Forms.frmTemplates;
using Xunit;

namespace AutoScale.Tests
{
    [Collection("Database")]
    public class MenuFormsTests
    {
        [Fact]
        public void EveryMenuFormOpensOnTheSeededDatabaseAndShowsItsRows()
        {
            // Each form must read the seeded rows, so the database is reset before any form opens.
            TestDatabase.Reset();
            Type[] forms =
            {
                typeof(frm_MaterialAndBucket), typeof(frm_Formula), typeof(frm_MaterialBarcode), typeof(frm_BucketStockAdjust),
                typeof(frm_WorkOrder), typeof(frm_FinishWorkOrder), typeof(frm_Rpt_WeighingRecord), typeof(frm_WeighingBarcode),
                typeof(frm_Rpt_ErrorLog), typeof(frm_Rpt_BucketStockAdjust), typeof(frm_Rpt_WorkOrderCostAnalysis),
                typeof(frm_Rpt_BucketStockInRecord), typeof(frm_Rpt_ManualWeighingInquiry), typeof(frm_SystemConfig),
                typeof(frm_FactoryConfig), typeof(frm_Rpt_BatchReport), typeof(frm_TankStorageAdd), typeof(frm_FormulaGroup),
                typeof(frm_MFG_InterfaceLog), typeof(frm_Material), typeof(AutoScale.Forms.ReportsForms.frm_Rpt_DataAnalyse),
            };
            // The watcher answers any box a form shows, so a load error cannot block the loop; it
            // also records the text for the final check.
            using (MessageBoxWatcher watcher = new MessageBoxWatcher())
            {
                foreach (Type type in forms)
                {
                    // Disposing each form right after its check keeps the next form from starting
                    // with this one still open.
                    using (Form form = (Form)Activator.CreateInstance(type))
                    {
                        form.Show();
                        Assert.True(Grid(form).Rows.Count > 0, type.Name);
                    }
                }
                Assert.Empty(watcher.Texts);
            }
        }

        [Fact]
        public void SaveStoresTheEditedColumnAndRaisesTheCallersEvent()
        {
            TestDatabase.Reset();
            int raised = 0;

            frm_BucketStockAdjust adjust = new frm_BucketStockAdjust();
            adjust.doDelegCommon += delegate(string[] p) { raised++; };
            EditAndSave(adjust, "Stock", 42.5m);
            Assert.Equal(42.5m, Convert.ToDecimal(DbHelper.Scalar("SELECT Stock FROM Bucket WHERE ChannelNo = 1")));
            // The record's OldStock of 50 is the seeded stock of channel 1, before it was set to
            // 42.5.
            Assert.Equal(1L, Convert.ToInt64(DbHelper.Scalar("SELECT COUNT(*) FROM BucketStockAdjust WHERE OldStock = 50 AND NewStock = 42.5")));

            frm_TankStorageAdd tank = new frm_TankStorageAdd();
            tank.doDelegCommon += delegate(string[] p) { raised++; };
            EditAndSave(tank, "AddWeight", 7.5m);
            // Adding 7.5 to the 42.5 left by the adjustment gives the expected 50.
            Assert.Equal(50m, Convert.ToDecimal(DbHelper.Scalar("SELECT Stock FROM Bucket WHERE ChannelNo = 1")));
            Assert.Equal(1L, Convert.ToInt64(DbHelper.Scalar("SELECT COUNT(*) FROM BucketStockInRecord WHERE ChannelNo = 1 AND AddWeight = 7.5")));

            // The factory form writes the XML configuration file, so the finally block puts back
            // its text even if an assertion fails.
            string original = File.ReadAllText(XMLHelper.FilePath);
            try
            {
                frm_FactoryConfig factory = new frm_FactoryConfig();
                factory.ModifyFactoryConfig += delegate() { raised++; };
                EditAndSave(factory, "ConfigValue", "0.08");
                Assert.Equal("0.08", XMLHelper.GetXmlToDataTable("ManualScaleParam").Rows[0]["ZeroUpperlimit"]);
            }
            finally
            {
                File.WriteAllText(XMLHelper.FilePath, original);
            }

            // One for each of the three saved forms' events.
            Assert.Equal(3, raised);
        }

        private static DataGridView Grid(Form form)
        {
            // Only the form's direct controls are searched, and Single throws unless there is
            // exactly one grid among them.
            return form.Controls.OfType<DataGridView>().Single();
        }

        /// <summary>
        /// The using block disposes the form passed in once the save click has run, so callers must
        /// not use it afterwards.
        /// </summary>
        private static void EditAndSave(FrmGridTemp form, string column, object value)
        {
            using (form)
            {
                form.Show();
                Grid(form).Rows[0].Cells[column].Value = value;
                form.Controls.OfType<MenuStrip>().Single().Items["tsmiSave"].PerformClick();
            }
        }
    }
}
