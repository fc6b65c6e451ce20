/*
 * Exercises what the scale control calls, using the test database, a local label printer server, a
 * local PLC station and a scanner port. Weighing results are stored as batches of a work order and
 * read back as label data. That label data is printed through PrintBarcode. Device commands must
 * show up as PLC writes in the right order. xUnit builds a new instance for each test, so every
 * test starts with a reset database and an empty events queue. The "Database" collection keeps
 * these tests from running alongside the other classes that share the database.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using AutoScale.BLL.DAL;
using AutoScale.BLL.Forms;
using AutoScale.Model;
using BarcodeScanner;
using CustomScale.Business.Common.SystemManage.SystemClass;
using CustomScale.Business.Common.SystemManage.SystemEnum;
using CustomScale.Business.CustomScale;
using CustomScale.Business.ReportRecord;
using FBSDeviceService;
using FBSPlc;
using LabelPrinter;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// What the scale control (CustomTemplate, WPF) calls: the work order batches and their labels
    /// in the database, the label printer, the fieldbus link and the barcode scanner, on their stand-ins.
    /// </summary>
    [Collection("Database")]
    public class CustomTemplateTests
    {
        /// <summary>
        /// One business object serves the whole test; every method of it works on the rows that
        /// TestDatabase.Reset seeds.
        /// </summary>
        private readonly B_WorkOrder bWorkOrder = new B_WorkOrder();
        /// <summary>
        /// Device callbacks add a short text here, and the assertions compare the whole sequence,
        /// so both the order and the number of events matter. A thread-safe queue is used so that
        /// callbacks can add entries while the test reads it.
        /// </summary>
        private readonly ConcurrentQueue<string> events = new ConcurrentQueue<string>();

        public CustomTemplateTests()
        {
            // Runs before every test. The batch numbers, order states and bucket stocks asserted
            // below all start from the seeded rows.
            TestDatabase.Reset();
        }

        [Fact]
        public void BatchesAreRecordedWithTheirErrorsUntilTheOrderIsFinished()
        {
            // Before any batch is added, the order to run is WO20261201. Once it is finished
            // below, the next one is WO20261202.
            Assert.Equal("WO20261201", bWorkOrder.GetNextWorkOrder().Rows[0]["WorkOrderNo"]);
            // AddBatchWeighing returns the number of the batch it stored. Batches 1 and 2 are
            // already seeded, so the first one added is 3. Keys are channels and values are
            // weights: 1004 on channel 1 is stored as 1.004, a thousandth.
            Assert.Equal(3, bWorkOrder.AddBatchWeighing("WO20261201", new Dictionary<int, double> { { 1, 1004 }, { 3, 496 } }));
            Assert.Equal(4, bWorkOrder.AddBatchWeighing("WO20261201", new Dictionary<int, double> { { 1, 1010 }, { 3, 480 } }));
            // After batches 3 and 4 the order is still in state 1.
            Assert.Equal(1, Convert.ToInt32(DbHelper.Scalar("SELECT OrderState FROM WorkOrder WHERE WorkOrderNo = 'WO20261201'")));
            Assert.Equal(5, bWorkOrder.AddBatchWeighing("WO20261201", new Dictionary<int, double> { { 1, 1000 } }));
            // The filter on FinishTime makes this one query check two things. If the finish time
            // were not set, Scalar would find no row, Convert.ToInt32 would give 0, and the
            // assertion would fail. So batch 5 must both set state 2 and stamp the finish time.
            Assert.Equal(2, Convert.ToInt32(DbHelper.Scalar("SELECT OrderState FROM WorkOrder WHERE WorkOrderNo = 'WO20261201' AND FinishTime IS NOT NULL")));
            Assert.Equal("WO20261202", bWorkOrder.GetNextWorkOrder().Rows[0]["WorkOrderNo"]);

            // Batch 3 (1004 on channel 1, 496 on channel 3) has no faults: AlarmStation is empty
            // and both flags are 0 on each record.
            WorkOrderCompletionBarcodeModel good = bWorkOrder.GetWorkOrderCompletionBarcode("WO20261201", 3);
            Assert.Equal("甜味配方", good.ProductNo);
            Assert.Equal("", good.AlarmStation);
            Assert.Equal(new[] { "1 1.004 0 0", "3 0.496 0 0" }, Records(good));
            // Batch 4 is flagged on both channels (IsError 1), yet AlarmStation lists only "[1]".
            // PrintError is also 1 on channel 1 but 2 on channel 3, so the two flags are not the
            // same.
            WorkOrderCompletionBarcodeModel bad = bWorkOrder.GetWorkOrderCompletionBarcode("WO20261201", 4);
            Assert.Equal("[1]", bad.AlarmStation);
            Assert.Equal(new[] { "1 1.01 1 1", "3 0.48 1 2" }, Records(bad));
            // Batch 5 was given only channel 1. Its record still has a row for channel 3, with
            // weight 0 and IsError 1, so a channel with no weight is kept as a faulted row.
            Assert.Equal(new[] { "1 1 0 0", "3 0 1 1" }, Records(bWorkOrder.GetWorkOrderCompletionBarcode("WO20261201", 5)));
        }

        [Fact]
        public void LabelsOfACompletedBatchReachThePrinterWithAndWithoutErrors()
        {
            // A temporary file gets a copy of everything the printer server receives. The last
            // assertion compares it with the list of jobs.
            string record = Path.GetTempFileName();
            // The LabelPrinter setting has the form host:port, and only the part after the colon
            // is used, as the port the server listens on.
            PrinterServer printer = new PrinterServer(int.Parse(ConfigurationManager.AppSettings["LabelPrinter"].Split(':')[1]), record);
            printer.Start();
            try
            {
                // Batch 2 comes from the seeded rows. It has an alarm station and a record with
                // PrintError 1, so both labels have something to print.
                WorkOrderCompletionBarcodeModel batch = bWorkOrder.GetWorkOrderCompletionBarcode("WO20261201", 2);
                PrintBarcode product = new PrintBarcode("Product");
                // Each field prints its template Text followed by the value, so "工单：" plus the
                // order number gives the line "工单：WO20261201".
                Word(product, "WorkCommand").Content = Word(product, "WorkCommand").Text + batch.WorkOrderNo;
                // The batch's weights are summed and multiplied by 1000. The first job shows this
                // total as "1507.4000 g".
                Word(product, "MaterialPackageWeight").Content = Word(product, "MaterialPackageWeight").Text + batch.listWeighingRecordModels.Sum(n => n.WeighingValue) * 1000 + " g";
                product.TSCBarcodePrint();
                PrintBarcode error = new PrintBarcode("Error");
                // The error label is AlarmStation followed by the weight of the first PrintError 1
                // record times 1000, so "[1]" and 1007 give "[1]1007.0000 g".
                Word(error, "RowError").Content = batch.AlarmStation + batch.listWeighingRecordModels.First(n => n.PrintError == 1).WeighingValue * 1000 + " g";
                error.TSCBarcodePrint();

                // Jobs reach the server over a socket, not during the print call, so the test
                // polls until both have arrived before it checks them.
                MessageBoxWatcher.WaitFor(() => printer.Jobs.Count == 2);
                // A full job is the label size, gap and code page, then CLS, then one TEXT line
                // per field at its position, and finally PRINT 1.
                Assert.Equal("SIZE 60 mm,40 mm\r\nGAP 2 mm,0\r\nCODEPAGE UTF-8\r\nCLS\r\n"
                    + "TEXT 20,20,\"TSS24.BF2\",0,1,1,\"工单：WO20261201\"\r\n"
                    + "TEXT 20,140,\"TSS24.BF2\",0,1,1,\"重量：1507.4000 g\"\r\nPRINT 1\r\n", printer.Jobs[0]);
                // Only the error field's line and the PRINT that follows it are checked in the
                // second job.
                Assert.Contains("TEXT 20,90,\"TSS24.BF2\",0,1,1,\"[1]1007.0000 g\"\r\nPRINT 1", printer.Jobs[1]);
                // The record file must equal the jobs joined in order, so the server writes each
                // job unchanged and does not reorder them.
                Assert.Equal(string.Concat(printer.Jobs), File.ReadAllText(record));
            }
            finally
            {
                // These steps run even when an assertion fails, so the port is freed and the
                // temporary file removed before the next test.
                printer.Stop();
                File.Delete(record);
            }
        }

        [Fact]
        public void FieldbusLinkWritesThePLCPointsOfEachCommandAndResetsItsBits()
        {
            // Clear empties the station's log of writes, so Received holds only the writes made by
            // this test, in the order they arrived.
            PlcStation plc = PlcStation.Connect("127.0.0.1", 502, "1");
            plc.Clear();
            // The first device service read from the device settings file is used (port 502, as
            // DeviceXmlTests expects).
            FBSScale scale = new FBSScale(LoadDeviceXml.listDeviceServices[0]);
            scale.SystemRunComplete += () => events.Enqueue("Run");
            scale.ManualMeasuringSignalWriteComplete += (v, n) => events.Enqueue(n + " " + v);
            scale.DataUpLoadMeasureBucketComplete += d => events.Enqueue("Measuring " + string.Join(",", d.Select(n => n.Key + "=" + n.Value)));

            // Each call below writes one or more PLC points: SystemRun sets M10, Pause sets and
            // then clears M11, AutoManual(false) clears M12, and the manual signal sets M22.
            scale.SystemRun();
            scale.Pause(true);
            scale.Pause(false);
            scale.AutoManual(false);
            scale.ManualMeasuringSignalWrite(true, ManualMeasuringSignal.MachineUpAndDown);
            // The formula for bucket 3 of the order becomes D301 to D303 = 10000, 0 and 5000.
            scale.FormulaWrite(ScaleFormula.GetBucketFormula(bWorkOrder.GetWorkOrderFormula("WO20261201"), 3));
            // The scan result goes to D20 (the OK flag) and D21 (the bucket number).
            scale.WirteBarcodeCodeScanning(new Dictionary<string, int> { { "BarcodeScanningOK", 1 }, { "BucketNo", 2 } });
            // This value is set on the station directly, so it does not appear in Received. The
            // read that follows reports it for bucket 1 as 20.5, which is 2050 divided by 100.
            plc.SetValue("D110", 2050);
            scale.MeasuringBucketWeighingRead();
            // Dispose writes M10=0 and M22=0, clearing only the bits still set. M11 and M12 are
            // already 0 and are not written again.
            scale.Dispose();

            // The writes, in call order: run, pause on and off, manual mode, the signal, the
            // formula, the scan points, and then the two resets from Dispose.
            Assert.Equal(new[] { "M10=1", "M11=1", "M11=0", "M12=0", "M22=1", "D301=10000", "D302=0", "D303=5000", "D20=1", "D21=2", "M10=0", "M22=0" }, plc.Received);
            // Only three calls raise events: SystemRun, the manual signal (value and signal name)
            // and the bucket read. The pause, mode, formula and scan writes raise none that are
            // handled here.
            Assert.Equal(new[] { "Run", "MachineUpAndDown True", "Measuring 1=20.5" }, events);
        }

        [Fact]
        public void ScannedPackageOpensItsBucketAddsItsStockAndResetsThePLCAfterwards()
        {
            PlcStation plc = PlcStation.Connect("127.0.0.1", 502, "1");
            plc.Clear();
            FBSScale scale = new FBSScale(LoadDeviceXml.listDeviceServices[0]);
            // A unique port name gives this test a port of its own, so scans from other tests
            // cannot reach it.
            string portName = "COM-" + Guid.NewGuid();
            ScannerPort port = ScannerPort.Get(portName);
            // The bucket number is reset before the OK flag, since 100 is less than 200. That
            // order is why the writes below end with D21=0 and only then D20=0.
            BarcodeScanning scanning = new BarcodeScanning(portName) { BucketNOTime = 100, ScanBarcodeOKTime = 200 };
            // As the control does: the bucket and the scan flag go to the PLC, the resets when their time ends.
            scanning.ScanBarcodeComplete += (b, o) => { events.Enqueue("Scan " + b + " " + o); scale.WirteBarcodeCodeScanning(new Dictionary<string, int> { { "BarcodeScanningOK", 1 }, { "BucketNo", b } }); };
            scanning.AddBarcodeComplete += (b, o) => events.Enqueue("Add " + b);
            // When the bucket timer ends, its dictionary goes straight to the PLC. The expected
            // writes show it as D20=1, D21=0: the flag is still set and the bucket number is
            // cleared.
            scanning.BucketNOTimerEnd += scale.WirteBarcodeCodeScanning;
            scanning.ScanBarcodeOKTimerEnd += d => { scale.WirteBarcodeCodeScanning(d); events.Enqueue("OK reset"); };

            // "MAT002,5.5" is a material with a weight. The scan resolves it to the bucket on
            // channel 2, that bucket's stock rises to 25.5, and a stock-in record of 5.5 is
            // written.
            port.Scan("MAT002,5.5");
            MessageBoxWatcher.WaitFor(() => events.Contains("OK reset"));
            Assert.Equal(new[] { "Scan 2 MAT002,5.5", "Add 2", "OK reset" }, events);
            // The writes trace the whole cycle: D20=1 and D21=2 on the scan, D20=1 and D21=0 when
            // the bucket timer ends, and D20=0 when the OK timer ends.
            Assert.Equal(new[] { "D20=1", "D21=2", "D20=1", "D21=0", "D20=0" }, plc.Received);
            Assert.Equal(25.5m, Convert.ToDecimal(DbHelper.Scalar("SELECT Stock FROM Bucket WHERE ChannelNo = 2")));
            Assert.Equal(5.5m, Convert.ToDecimal(DbHelper.Scalar("SELECT AddWeight FROM BucketStockInRecord WHERE ChannelNo = 2")));

            // "MAT003" has no weight part, so it resolves to channel 3 but adds no stock; channel
            // 3 stays at 35. "MAT009,1" raises no event at all.
            port.Scan("MAT003");
            port.Scan("MAT009,1");
            MessageBoxWatcher.WaitFor(() => events.Count(n => n == "OK reset") == 2);
            // Skip(3) drops the first scan's events, so the second scan must add exactly a scan
            // event and one reset, with no Add event.
            Assert.Equal(new[] { "Scan 3 MAT003", "OK reset" }, events.Skip(3));
            Assert.Equal(35m, Convert.ToDecimal(DbHelper.Scalar("SELECT Stock FROM Bucket WHERE ChannelNo = 3")));
        }

        /// <summary>
        /// Each record becomes "channel weight IsError PrintError". The weight is shown with at
        /// most three decimals, so 1.010 appears as 1.01 and 1.000 as 1.
        /// </summary>
        private static IEnumerable<string> Records(WorkOrderCompletionBarcodeModel model)
        {
            return model.listWeighingRecordModels.Select(n => n.ChannelNo_Sort + " " + n.WeighingValue.ToString("0.###") + " " + n.IsError + " " + n.PrintError);
        }

        /// <summary>
        /// Single throws unless exactly one print word has the key, so a label template with a
        /// missing or repeated field fails here.
        /// </summary>
        private static PrintBarcode.PrintWord Word(PrintBarcode label, string key)
        {
            return label.printWords.Single(n => n.Key == key);
        }
    }
}
