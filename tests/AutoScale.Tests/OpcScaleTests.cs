/*
 * Builds the OPC server link and OPCScale from the first configured server and channel, then
 * drives them by playing the PLC. The test sets and reads items in OPCMemoryServer, and can make
 * the next writes of an item fail. Every scale event appends a text to one queue, and the tests
 * compare that queue with the expected sequence. Log checks read only what was written after the
 * constructor recorded each log file's length. xUnit builds a new instance for every fact, so each
 * test gets a cleared PLC and a new scale, and Dispose disconnects the link.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Common;
using CustomScale.Business.Common.SystemManage.SystemClass;
using CustomScale.Business.Common.SystemManage.SystemEnum;
using CustomScale.Business.CustomModel;
using CustomScale.Business.CustomScale;
using OPCAutomation;
using OPCDeviceService.Device;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// The OPC scale as the program builds it (configuration from LoadDeviceXml, the OPC server
    /// link, OPCScale on the first channel), with the test playing the PLC on the OPC stand-in.
    /// </summary>
    [Collection("Database")]
    public class OpcScaleTests : IDisposable
    {
        private readonly Channel channel;
        private readonly OPCMemoryServer plc;
        private readonly OPCDeviceService.Server server;
        private readonly OPCScale scale;
        /// <summary>
        /// Callbacks fill this queue while the test thread sleeps in Wait, so they come from other
        /// threads; that is why the queue is concurrent.
        /// </summary>
        private readonly ConcurrentQueue<string> events = new ConcurrentQueue<string>();
        private readonly Dictionary<Log.LogType, string> logFile;
        /// <summary>
        /// This is each log's length when the test started, or 0 if the file did not exist yet.
        /// LogHas reads from this offset.
        /// </summary>
        private readonly Dictionary<Log.LogType, long> logStart;

        public OpcScaleTests()
        {
            logFile = Enum.GetValues(typeof(Log.LogType)).Cast<Log.LogType>().ToDictionary(n => n, n => Log.GetIns().GetLogFile(n));
            logStart = logFile.ToDictionary(n => n.Key, n => File.Exists(n.Value) ? new FileInfo(n.Value).Length : 0);
            Server setting = LoadDeviceXml.listOPCDeviceServices[0];
            channel = setting.listChannels[0];
            plc = OPCMemoryServer.Get(setting.ServerName);
            // After clearing, every scalar item gets its type's default value. For example, an
            // item typed Single becomes 0f and one typed Boolean becomes false. Items typed with a
            // trailing [] are left unset.
            plc.Clear();
            foreach (Item item in channel.listGroups.SelectMany(n => n.listItems).Where(n => !n.Type.EndsWith("[]")))
            {
                plc.SetValue(item.ItemID, Activator.CreateInstance(Type.GetType("System." + item.Type)));
            }
            server = new OPCDeviceService.Server(setting);
            scale = new OPCScale(server, channel);
            // The tests must not drive the PLC until the scale has added every configured group
            // and item. They must also wait until it has subscribed each group marked DataChange;
            // otherwise an early SetPlc could go unnoticed.
            Wait(() => server.MyServer.OPCGroups.Count == channel.listGroups.Count
                && server.MyServer.OPCGroups.Sum(n => n.OPCItems.Count) == channel.listGroups.Sum(n => n.listItems.Count)
                && server.MyServer.OPCGroups.Count(n => n.IsSubscribed) == channel.listGroups.Count(n => n.DataChange));

            // Each subscription turns an event into text. For example, a bucket dictionary
            // {1:123.45, 2:0, 3:5} becomes "Buckets 1=123.45,2=0,3=5".
            scale.SaveParameterComplete += n => events.Enqueue("Save " + n);
            scale.GetDoubleParameterComplete += (n, d) => events.Enqueue("Get " + n + " " + Text(d));
            scale.GetBoolenParameterComplete += (n, d) => events.Enqueue("Get " + n + " " + Text(d));
            scale.DataUpLoadBucketComplete += d => events.Enqueue("Buckets " + Text(d));
            scale.DataUpLoadMeasureBucketComplete += d => events.Enqueue("Measuring " + Text(d));
            scale.ManualMeasuringSignalWriteComplete += (v, n) => events.Enqueue("Manual " + n + " " + v);
            scale.ConnectionComplete += v => events.Enqueue("Connection " + v);
            scale.RealTimeValue += (tag, d) => events.Enqueue(tag + " " + Text(d));
            scale.ScaleRealTimeValue += d => events.Enqueue("Scale " + Text(d));
            scale.SystemRunComplete += () => events.Enqueue("Run");
            scale.SystemRestartComplete += () => events.Enqueue("Restart");
            scale.SystemResetComplete += () => events.Enqueue("Reset");
            scale.NextMeasurementFlagComplete += () => events.Enqueue("NextFlag");
            scale.ScanWriteComplete += () => events.Enqueue("Scan");
            scale.ScanResetBucketNoComplete += () => events.Enqueue("ScanResetBucket");
            scale.ScanResetFlagComplete += () => events.Enqueue("ScanResetFlag");
        }

        public void Dispose()
        {
            server.MyServer.Disconnect();
        }

        [Fact]
        public void FormulaDownloadHandshakeWritesTheFormulaToThePLC()
        {
            var received = new ConcurrentQueue<float[]>();
            // A second client watches Formula.FltQuantityDemand and records every array written to
            // it.
            var plcSide = new OPCAutomation.OPCServer();
            plcSide.Connect(LoadDeviceXml.listOPCDeviceServices[0].ServerName, "");
            OPCGroup formulaArea = plcSide.OPCGroups.Add("PLC");
            formulaArea.OPCItems.AddItem(Id("Formula.FltQuantityDemand"), 1);
            // OPC automation arrays are 1-based, so element 1 holds the value of the only item in
            // the group.
            formulaArea.DataChange += (int t, int n, ref Array h, ref Array v, ref Array q, ref Array s) => received.Enqueue((float[])v.GetValue(1));
            formulaArea.IsSubscribed = true;
            // The expected events below show that the PLC handshake raises SaveParameterComplete
            // with FormulaDown first. The handler added here answers that with FormulaWrite.
            StartFormulaDownload(1, 12.5f);
            // A second write asked for while the first runs is refused.
            scale.SaveParameterComplete += n => scale.FormulaWrite(new List<FormulaDetailModel> { Bucket(1, 12.5f) }, 0);

            SetPlc("PLCHandShakeFormula.PLCStart", true);
            SetPlc("PLCHandShakeFormula.PLCRequest", true);
            Wait(() => events.Contains("FormulaReceiveON"));
            // Once the formula is received, the PC raises its handshake item until the PLC drops
            // its request.
            Assert.Equal(true, Plc("PCHandShakeFormula.PCHandShakeFormula"));
            SetPlc("PLCHandShakeFormula.PLCRequest", false);
            Wait(() => false.Equals(Plc("PCHandShakeFormula.PCHandShakeFormula")));
            plcSide.Disconnect();

            // There are exactly three events in this order. The second FormulaWrite, made while
            // the first still runs, adds nothing to the queue.
            Assert.Equal(new[] { "Save FormulaDown", "FormulaReceiveON", "FormulaRequest" }, events);
            float[][] buckets = received.ToArray();
            // Two writes of the demand array reach the PLC: first 12.5 followed by 999 for the
            // second silo, then 999 in every position.
            Assert.Equal(2, buckets.Length);
            Assert.Equal(new[] { 12.5f, 999f }, buckets[0].Take(2));
            Assert.All(buckets[1], n => Assert.Equal(999f, n));
            Assert.Equal(999, Plc("Formula.BucketNumber"));
        }

        [Fact]
        public void FailedHandshakeWriteIsOnlyLoggedAndFailedFormulaWriteIsRetried()
        {
            // The failing write of the PC handshake is only logged. It stays false and no event
            // follows, so the test waits on the log text.
            StartFormulaDownload(1, 12.5f);
            plc.FailWrites(Id("PCHandShakeFormula.PCHandShakeFormula"), 1);
            SetPlc("PLCHandShakeFormula.PLCStart", true);
            SetPlc("PLCHandShakeFormula.PLCRequest", true);
            Wait(() => LogHas(Log.LogType.Scan, "PC 配方下载信号开始写入 true 失败"));
            Assert.Equal(false, Plc("PCHandShakeFormula.PCHandShakeFormula"));
            Assert.Empty(events);

            // After one failed write of BucketNumber, the formula write is logged as retried and
            // still completes, and BucketNumber ends at 999.
            plc.FailWrites(Id("Formula.BucketNumber"), 1);
            scale.FormulaWrite(new List<FormulaDetailModel> { Bucket(2, 7f) }, 0);
            Wait(() => events.Contains("FormulaReceiveON"));
            Assert.True(LogHas(Log.LogType.Scan, "写入配方信息失败,正在重新写入"));
            Assert.Equal(999, Plc("Formula.BucketNumber"));
        }

        [Fact]
        public void DataUploadHandshakeReadsTheBucketWeights()
        {
            // The subscriptions CustomTemplate makes for the upload handshake.
            scale.DataUpLoadReceiveONComplete += scale.BucketWeighingRead;
            // These three subscriptions chain the upload handshake. The receive event reads the
            // buckets, the bucket data asks for the PLC request, and the request clears the PC
            // handshake.
            scale.DataUpLoadBucketComplete += d => scale.GetDataUploadPLCRepuest();
            scale.DataUpLoadRequestComplete += () => scale.DataUploadPCHandShake(false);
            scale.DataUpLoadReceiveOFFComplete += () => events.Enqueue("UploadOFF");
            SetPlc("BucketWeighing.Bucket1", 12345);
            SetPlc("BucketWeighing.Bucket3", 500);
            SetPlc("MeasuringBucketWeighing.MeasuringWeight", 2050);
            SetPlc("PLCHandShakeUpload.PLCStart", true);
            SetPlc("PLCHandShakeUpload.PLCRequest", true);
            // Raw weights are divided by 100 here: 12345 becomes 123.45 and 500 becomes 5. Bucket
            // 2 stays at its default 0.
            Wait(() => events.Contains("Buckets 1=123.45,2=0,3=5"));
            Assert.Equal(true, Plc("PCHandShakeDataUpload.PCHandShakeDataUpload"));

            SetPlc("PLCHandShakeUpload.PLCRequest", false);
            Wait(() => events.Contains("UploadOFF"));
            Assert.Equal(false, Plc("PCHandShakeDataUpload.PCHandShakeDataUpload"));

            scale.MeasuringBucketWeighingRead(2);
            // The measuring weight 2050 is likewise reported as 20.5.
            Wait(() => events.Contains("Measuring 1=20.5"));
        }

        [Fact]
        public void BucketReadOfAnItemWithoutGoodQualityIsRetried()
        {
            // A null value makes the read of Bucket2 fail. The scale logs the failure, and after
            // the value is set to 700 a later read reports 7.
            SetPlc("BucketWeighing.Bucket2", null);
            scale.BucketWeighingRead();
            Wait(() => LogHas(Log.LogType.LandaLiaScale, "获取重量失败"));
            SetPlc("BucketWeighing.Bucket2", 700);
            Wait(() => events.Contains("Buckets 1=0,2=7,3=0"));
        }

        [Fact]
        public void RunRestartResetPauseAutoManualAlarmAndNextFlagWriteThePLC()
        {
            scale.SystemRun();
            Wait(() => true.Equals(Plc("SystemRun.PCRequest")));
            SetPlc("SystemRun.PLCResponse", true);
            // The run handshake ends when the scale resets its own PCRequest after the PLC
            // responds.
            Wait(() => events.Contains("Run") && false.Equals(Plc("SystemRun.PCRequest")));

            // A restart uses the SystemReset group's request and response items.
            scale.SystemRestart();
            Wait(() => true.Equals(Plc("SystemReset.PCRequest")));
            SetPlc("SystemReset.PLCResponse", true);
            Wait(() => events.Contains("Restart"));

            SetPlc("PCControlReset.ResetConveyor", true);
            scale.SystemReset();
            Wait(() => events.Contains("Reset"));
            // SystemReset clears the conveyor reset item that was set just before.
            Assert.Equal(false, Plc("PCControlReset.ResetConveyor"));

            scale.Pause(true);
            scale.Auto_Maunal(true);
            scale.PCAlarmWrite(true);
            scale.NextMeasuringFlagWrite(NextMeasuringEnum.None);
            Wait(() => events.Contains("NextFlag"));
            Wait(() => true.Equals(Plc("PCControlPause.Pause")) && true.Equals(Plc("PCControlAuto_Manual.AutoManual")) && true.Equals(Plc("PCAlarm.PCAlarm")));
            // NextMeasuringEnum.None sets Flag0, and Flag8 is also expected true.
            Assert.Equal(new[] { true, false, false, false, false, false, false, false, true }, Enumerable.Range(0, 9).Select(i => (bool)Plc("SystemFlag123.Flag" + i)));

            scale.Pause(false);
            Wait(() => false.Equals(Plc("PCControlPause.Pause")));
        }

        [Fact]
        public void FailedWritesAreRetriedWithTheSameValue()
        {
            // Each item starts true and its next write fails once. Ending at false shows the scale
            // retried with the same false value.
            foreach (string item in new[] { "PCControlPause.Pause", "PCControlAuto_Manual.AutoManual", "PCAlarm.PCAlarm" })
            {
                SetPlc(item, true);
                plc.FailWrites(Id(item), 1);
            }
            plc.FailWrites(Id("SystemFlag123.Flag3"), 1);
            plc.FailWrites(Id("BarcodeCodeScanning.BarcodeScanningOK"), 1);
            scale.Pause(false);
            scale.Auto_Maunal(false);
            scale.PCAlarmWrite(false);
            // Value 3 selects Flag3, as the flag check below shows.
            scale.NextMeasuringFlagWrite((NextMeasuringEnum)3);
            scale.WirteBarcodeCodeScanning(new Dictionary<string, int> { { "BarcodeScanningOK", 1 } });
            Wait(() => false.Equals(Plc("PCControlPause.Pause")) && false.Equals(Plc("PCControlAuto_Manual.AutoManual")) && false.Equals(Plc("PCAlarm.PCAlarm"))
                && events.Contains("NextFlag") && events.Contains("Scan"));
            Assert.True(LogHas(Log.LogType.LandaLiaScale, "PC 暂停 False 失败"));
            Assert.Equal(new[] { false, false, false, true, false, false, false, false, true }, Enumerable.Range(0, 9).Select(i => (bool)Plc("SystemFlag123.Flag" + i)));
            Assert.Equal(1, Plc("BarcodeCodeScanning.BarcodeScanningOK"));
            // BucketNo keeps its default because the dictionary carried only BarcodeScanningOK.
            Assert.Equal(0, Plc("BarcodeCodeScanning.BucketNo"));
        }

        [Fact]
        public void ParametersAreSavedToThePLCAndReadBack()
        {
            scale.SaveDoubleParameter(SystemSettingTypeEnum.VibrationOpen, new Dictionary<int, double> { { 1, 25 }, { 2, 30 } });
            scale.SaveBoolenParameter(SystemSettingTypeEnum.MachineType, new Dictionary<int, bool> { { 2, true } });
            scale.SaveDoubleParameter(SystemSettingTypeEnum.OtherSystemParameter, new Dictionary<int, double> { { 1, 60 }, { 2, 15 } });
            Wait(() => events.Count == 3);
            // Saves may complete in any order, so the texts are sorted before comparing.
            Assert.Equal(new[] { "Save MachineType", "Save OtherSystemParameter", "Save VibrationOpen" }, events.OrderBy(n => n));

            scale.GetParameter(SystemSettingTypeEnum.VibrationOpen);
            scale.GetParameter(SystemSettingTypeEnum.MachineType);
            scale.GetParameter(SystemSettingTypeEnum.OtherSystemParameter);
            Wait(() => events.Count == 6);
            // Values read back differ from those saved. VibrationOpen's 25 and 30 come back as 2.5
            // and 3, and the second OtherSystemParameter's 15 comes back as 1.5, while 60 is
            // unchanged. MachineType index 1 was never saved and reads as False.
            Assert.Contains("Get VibrationOpen 1=2.5,2=3", events);
            Assert.Contains("Get MachineType 1=False,2=True", events);
            Assert.Contains("Get OtherSystemParameter 1=60,2=1.5", events);
        }

        [Fact]
        public void FailedParameterSaveRaisesNothingAndKeepsTheOldValue()
        {
            plc.FailWrites(Id("VibrationClose.VibrationClose1"), 1);
            scale.SaveDoubleParameter(SystemSettingTypeEnum.VibrationClose, new Dictionary<int, double> { { 1, 40 } });
            // A failed save raises no event, so there is nothing to wait on and the test sleeps
            // for a fixed 300 ms.
            Thread.Sleep(300);
            Assert.Empty(events);
            Assert.Equal(0, Plc("VibrationClose.VibrationClose1"));
        }

        [Fact]
        public void BarcodeScanningWritesTheBucketAndResetsIt()
        {
            scale.WirteBarcodeCodeScanning(new Dictionary<string, int> { { "BarcodeScanningOK", 1 }, { "BucketNo", 5 } });
            Wait(() => events.Contains("Scan"));
            Assert.Equal(5, Plc("BarcodeCodeScanning.BucketNo"));
            Assert.Equal(1, Plc("BarcodeCodeScanning.BarcodeScanningOK"));

            // The bucket reset fails once and is retried as a bucket reset.
            plc.FailWrites(Id("BarcodeCodeScanning.BucketNo"), 1);
            scale.WirteBarcodeCodeScanning(new Dictionary<string, int> { { "BarcodeScanningOK", 1 }, { "BucketNo", 0 } });
            Wait(() => events.Contains("ScanResetBucket"));
            // Writing BarcodeScanningOK 0 alone is reported as a flag reset.
            scale.WirteBarcodeCodeScanning(new Dictionary<string, int> { { "BarcodeScanningOK", 0 } });
            Wait(() => events.Contains("ScanResetFlag"));
            Assert.Equal(0, Plc("BarcodeCodeScanning.BucketNo"));
            Assert.Equal(0, Plc("BarcodeCodeScanning.BarcodeScanningOK"));
        }

        [Fact]
        public void FailedBarcodeWriteIsRetriedForItsBucket()
        {
            plc.FailWrites(Id("BarcodeCodeScanning.BucketNo"), 1);
            scale.WirteBarcodeCodeScanning(new Dictionary<string, int> { { "BarcodeScanningOK", 1 }, { "BucketNo", 3 } });
            Wait(() => events.Contains("Scan"));
            Assert.Equal(3, Plc("BarcodeCodeScanning.BucketNo"));
            Assert.True(LogHas(Log.LogType.OPCScale, "写入扫描旗标失败"));
        }

        [Fact]
        public void ManualMeasuringSignalWriteReportsItsValueAndIsRetriedOnFailure()
        {
            // A signal without an item writes nothing and leaves the next write free.
            scale.ManualMeasuringSignalWrite(true, (ManualMeasuringSignal)0);
            // The pause gives the write with no matching item time to finish before the real
            // signal is written.
            Thread.Sleep(200);
            scale.ManualMeasuringSignalWrite(true, ManualMeasuringSignal.StartTheManualMeasurement);
            Wait(() => events.Contains("Manual StartTheManualMeasurement True"));
            Assert.Equal(true, Plc("ManualMeasuringSignal.StartTheManualMeasurement"));

            plc.FailWrites(Id("ManualMeasuringSignal.StartTheManualMeasurement"), 1);
            scale.ManualMeasuringSignalWrite(false, ManualMeasuringSignal.StartTheManualMeasurement);
            Wait(() => events.Contains("Manual StartTheManualMeasurement False"));
            Assert.Equal(false, Plc("ManualMeasuringSignal.StartTheManualMeasurement"));
            Assert.True(LogHas(Log.LogType._50灌装机状态, "PC 写入手动配方写入成功信号 False 失败"));
        }

        [Fact]
        public void ConnectionStateAndRealTimeValuesFollowThePLC()
        {
            SetPlc("PLCState.CommunicationState", true);
            SetPlc("PLCState.AxisFaultState", true);
            SetPlc("PLCState.DoorState", true);
            SetPlc("ScaleRealValue.Scale1", 12345);
            SetPlc("MeasuringSignals.MeasuringEnd", true);
            SetPlc("Alarm.OverWeight", true);
            SetPlc("RealTime.PlatformUp", true);
            // The events are checked with no Wait, so each SetPlc's change must reach the scale
            // before SetValue returns. Realtime values arrive with their tag, and the scale weight
            // is divided by 100. DoorState and AxisFaultState add no entry to this list.
            Assert.Equal(new[] { "Connection False", "Connection True", "Scale 1=123.45", "Measurement 2=True", "Alarm 1=True", "Handshake 2=True" }, events);
        }

        private void StartFormulaDownload(int label, float demand)
        {
            // This sets a batch limit of 3 and one material per silo; silo j gets material 100 +
            // j, so silo 1 has material 101. The handlers chain the download: a save triggers
            // FormulaWrite, reception asks for the PLC request, and the request clears the PC
            // handshake.
            scale.MaxWeighingBatch = 3;
            scale.listFormulas = Enumerable.Range(1, ScaleFormula.SiloCount).Select(j => new OPCDeviceService.Model.BatchMaterialSet { MaterialCode = 100 + j, SiloCode = j }).ToList();
            scale.SaveParameterComplete += n => scale.FormulaWrite(new List<FormulaDetailModel> { Bucket(label, demand) }, 0);
            scale.FormulaReceiveONComplete += () => { events.Enqueue("FormulaReceiveON"); scale.GetFormulaPLCRepuest(); };
            scale.FormulaRequestComplete += () => { events.Enqueue("FormulaRequest"); scale.FormulaPCHandShake(false); };
        }

        private static FormulaDetailModel Bucket(int label, float demand)
        {
            // The list holds SiloCount nulls, and only the first silo gets an ingredient.
            var ingredients = new List<IngredientModel>(new IngredientModel[ScaleFormula.SiloCount]);
            ingredients[0] = new IngredientModel { IngredientLabel = label, IngredientRequiredvalue = demand };
            return new FormulaDetailModel { IngredientList = ingredients };
        }

        private static string Text<T>(Dictionary<int, T> values)
        {
            return string.Join(",", values.Select(n => n.Key + "=" + n.Value));
        }

        private string Id(string groupAndItem)
        {
            // Single throws unless exactly one configured item ID ends with "." plus the name. For
            // example, "Formula.BucketNumber" matches the one ID ending ".Formula.BucketNumber".
            return channel.listGroups.SelectMany(n => n.listItems).Single(n => n.ItemID.EndsWith("." + groupAndItem)).ItemID;
        }

        private object Plc(string groupAndItem)
        {
            return plc.GetValue(Id(groupAndItem));
        }

        private void SetPlc(string groupAndItem, object value)
        {
            plc.SetValue(Id(groupAndItem), value);
        }

        private bool LogHas(Log.LogType type, string text)
        {
            string file = logFile[type];
            if (!File.Exists(file))
            {
                return false;
            }
            // The file is opened with ReadWrite sharing so the logger can keep writing. Reading
            // starts at the offset recorded at construction, so earlier tests' lines never match.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(logStart[type], SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd().Contains(text);
            }
        }

        private static void Wait(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < 10)
            {
                Thread.Sleep(10);
            }
            // The condition is checked once more after the loop, so a wait of 10 seconds without
            // success fails the test with "timed out".
            Assert.True(condition(), "timed out");
        }
    }
}
