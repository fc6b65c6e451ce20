using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using AutoScale.BLL;
using AutoScale.BLL.DAL;
using AutoScale.BLL.Forms;
using AutoScale.Business.PropertyUI;
using AutoScale.Business.StationUI.Manual;
using MySqlConnector;
using ScaleStandIn;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// The manual scale station as ManualScalePC01 drives it, on the scale stand-in. Seed: WO20261201
    /// (F001, 1.5 kg, recheck tolerance 0.015, batch 2 of 5 done) in production, then WO20261202 and
    /// WO20261203 waiting.
    /// </summary>
    [Collection("Database")]
    public class StationTests
    {
        private static readonly Scale scale = new Scale(int.Parse(ConfigurationManager.AppSettings["ScaleAddress"].Split(':')[1]));
        private readonly ManualScalePC station;
        private readonly FormulaRecheckParamNotify state;

        public StationTests()
        {
            TestDatabase.Reset();
            scale.Weight = 0.2m;
            station = new ManualScalePC("PCManualScale");
            state = station.CurrentWorkOrder.CurrentState;
            MessageBoxWatcher.WaitFor(() => state.ScaleState && state.RealWeightValue == 0.2m);
        }

        /// <summary>
        /// Puts a weight on the scale (0.2 kg is the empty container) and waits until the station has
        /// read it often enough to count it stable, or back at zero.
        /// </summary>
        private void Put(decimal kg)
        {
            scale.Weight = kg;
            MessageBoxWatcher.WaitFor(() => state.RealWeightValue == kg);
            // The container weight gets a fixed second to settle, while every other weight waits
            // until the station turns MaterialMetering on.
            if (kg == 0.2m) Thread.Sleep(1000);
            else MessageBoxWatcher.WaitFor(() => state.MaterialMetering);
        }

        /// <summary>
        /// Row 0 is the order in production; its "Batch" column reads "done/total", such as "2/5"
        /// for the seed.
        /// </summary>
        private static DataRow[] Schedule()
        {
            return new B_ManualScalePC().GetWOSchedule().Rows.Cast<DataRow>().ToArray();
        }

        private static int Records()
        {
            // The seed holds three recheck records, so one accepted batch brings the count to 4.
            return Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM FormulaRecheckRecord"));
        }

        [Fact]
        public void AcceptsATaredWeightInsideItsLimitsRecordsItAndRefusesTheSameBatchAgain()
        {
            // Seeds weighing rows for batch 3 on channels 1 and 3, the two formula channels of
            // WO20261201, before metering starts.
            DbHelper.Execute("INSERT INTO WeighingRecord (WorkOrderNo, Batch, ChannelNo, MaterialNo, SetWeight, WeighingValue) VALUES"
                + " ('WO20261201', 3, 1, 'MAT001', 1000, 1000.2), ('WO20261201', 3, 3, 'MAT003', 500, 500.0)");
            station.MeteringStart();
            // The limits are the formula weight plus and minus the tolerance: 1.5 ± 0.015 gives
            // 1.515 and 1.485. The barcode is the order number plus the three-digit next batch.
            Assert.Equal(new object[] { "F001", 1.5m, 1.515m, 1.485m, "WO20261201-003", 1.5m },
                new object[] { state.FormulaCode, state.FormulaWeight, state.OverproofUp, state.OverproofDown, state.BatchBarcode, state.BatchWeight });

            Put(0.2m);
            // Gross 1.704 minus the 0.2 container gives a net of 1.504, which lies inside 1.485 to
            // 1.515.
            Put(1.704m);
            station.WeightConform();

            DataRow record = DbHelper.GetTable("SELECT * FROM FormulaRecheckRecord ORDER BY id DESC LIMIT 1").Rows[0];
            Assert.Equal(new object[] { "WO20261201-003", 3, 1.5m, 1.504m, 0.015m },
                new object[] { record["BatchBarcode"], record["CompleteBatch"], record["BatchWeight"], record["WeighingValue"], record["Tolerance"] });
            Assert.Equal("3/5", Schedule()[0]["Batch"]);
            Assert.Equal("WO20261201-004", state.BatchBarcode);
            Assert.False(state.MaterialMetering);
            // Confirming again before a new metering start throws, and no second record is
            // written.
            Assert.Throws<Exception>(() => station.WeightConform());
            Assert.Equal(4, Records());
        }

        [Fact]
        public void RefusesAWeightOutsideItsLimitsAndWithoutMetering()
        {
            // Confirming before MeteringStart throws.
            Assert.Throws<Exception>(() => station.WeightConform());
            station.MeteringStart();
            Put(0.2m);
            // Net 1.72 − 0.2 = 1.52 is above the 1.515 upper limit, so the confirm throws, and it
            // leaves both the record count and the batch count unchanged.
            Put(1.72m);
            Exception ex = Assert.Throws<Exception>(() => station.WeightConform());
            Assert.Contains("1.485 ~ 1.515", ex.Message);
            Assert.Equal(3, Records());
            Assert.Equal("2/5", Schedule()[0]["Batch"]);
        }

        [Fact]
        public void EndsAnOrderAfterItsLastBatchAndGoesOnWithTheNextOnItsFormulaTolerance()
        {
            // With 4 of 5 batches done, the next accepted batch (net 1.5) is the last one.
            DbHelper.Execute("UPDATE WorkOrder SET FinishBatch = 4 WHERE WorkOrderNo = 'WO20261201'");
            station.MeteringStart();
            Put(0.2m);
            Put(1.7m);
            station.WeightConform();

            // OrderState 2 marks the ended order, which drops out of the schedule.
            Assert.Equal(2, Convert.ToInt32(DbHelper.Scalar("SELECT OrderState FROM WorkOrder WHERE WorkOrderNo = 'WO20261201'")));
            Assert.Equal(new[] { "WO20261202", "WO20261203" }, Schedule().Select(r => r["WorkOrderNo"]));
            Assert.Equal(1, Convert.ToInt32(Schedule()[0]["OrderState"]));
            // The next order is loaded with its own formula's tolerance (0.020) at batch 001, and
            // SystemMetering is already on without another MeteringStart.
            Assert.Equal(new object[] { "WO20261202", "F002", 0.020m, "WO20261202-001", true },
                new object[] { station.CurrentWorkOrder.WorkOrderNo, state.FormulaCode, state.Tolerance, state.BatchBarcode, state.SystemMetering });
        }

        [Fact]
        public void GivingUpEndsTheOrderInProductionAndStopsMeteringUntilTheNextIsStarted()
        {
            station.MeteringStart();
            // Giving up ends WO20261201 and leaves the station with a blank order and metering
            // off.
            station.WorkCommandEnd();

            Assert.Equal(new[] { "WO20261202", "WO20261203" }, Schedule().Select(r => r["WorkOrderNo"]));
            Assert.Equal(new object[] { "", "", false }, new object[] { station.CurrentWorkOrder.WorkOrderNo, state.FormulaCode, state.SystemMetering });

            station.MeteringStart();
            Assert.Equal("WO20261202", station.CurrentWorkOrder.WorkOrderNo);
            Assert.Equal(1, Convert.ToInt32(Schedule()[0]["OrderState"]));
        }

        [Fact]
        public void SwitchingPutsTheNextWaitingOrderInProductionAheadOfTheCurrentOne()
        {
            // RefreshWorkOrder is static, so the handler is removed in finally; otherwise it would
            // keep counting in later tests.
            int refreshed = 0;
            Action count = () => refreshed++;
            B_MainForm.RefreshWorkOrder += count;
            try
            {
                // Adds an ended row with the same order number, to check that the switch leaves
                // ended rows alone.
                DbHelper.Execute("INSERT INTO WorkOrder (WorkOrderNo, FormulaGuid, Batch, FinishBatch, OrderState, SortID) VALUES ('WO20261201', '6f1c2a10-0000-4000-8000-000000000001', 1, 1, 2, 0)");
                // as ManualScalePC01.CheckSwitchWO does
                B_WorkOrder bll = new B_WorkOrder();
                // The next waiting order for the current bucket supplies the id and SortID that
                // SwitchWorkOrder takes.
                DataRow next = bll.GetSwitchWorkOrder(station.CurrentWorkOrder.BucketNo).Rows[0];
                bll.SwitchWorkOrder(station.CurrentWorkOrder.WorkOrderNo, int.Parse(next["id"].ToString()), int.Parse(next["SortID"].ToString()));

                Assert.Equal(new[] { "WO20261202", "WO20261201", "WO20261203" }, Schedule().Select(r => r["WorkOrderNo"]));
                // After the switch, WO20261202 is in production (1) and both others are waiting
                // (0). The station follows it, and the refresh event fires exactly once.
                Assert.Equal(new[] { 1, 0, 0 }, Schedule().Select(r => Convert.ToInt32(r["OrderState"])));
                Assert.Equal("WO20261202", station.CurrentWorkOrder.WorkOrderNo);
                Assert.Equal(1, refreshed);
                Assert.Equal(1, Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM WorkOrder WHERE WorkOrderNo = 'WO20261201' AND OrderState = 2")));
            }
            finally
            {
                B_MainForm.RefreshWorkOrder -= count;
            }
        }
    }
}
