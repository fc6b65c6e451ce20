/*
 * Runs a batching scale from a WPF control. The start button drives RunningState, and appSettings
 * choose fieldbus (CommType 0) or OPC (CommType 1) as the PLC link. For OPC, formula download and
 * weight upload are event chains: each completion event subscribed in InitScale starts the next
 * step. The upload handler records the weights, advances the work order in the database, prints a
 * label and returns to IDLE when the order is done. Scan results and manual-mode calls are routed
 * to whichever scale object exists, and those calls check it for null first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AutoScale.BLL.Forms;
using AutoScale.Model;
using CustomScale.Business.Common.SystemManage.SystemClass;
using CustomScale.Business.Common.SystemManage.SystemEnum;
using CustomScale.Business.CustomModel;
using CustomScale.Business.CustomScale;
using CustomScale.Business.PropertyUI;
using CustomScale.Business.ReportRecord;
using CustomScale.Business.SystemConfig;
using Common;
using FBSDeviceService;
using LogType = Common.Log.LogType;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace CustomScale
{
    /// <summary>
    /// 秤的控制模板：运行按钮（模板部件 btnStart）按运行状态动作，经 OPC（CommType 1）或现场总线（CommType 0）控制 PLC；
    /// 工单与称量记录存数据库，每批完成打印标签；扫描枪扫到的料仓交给 PLC；手动模式窗口写手动信号与配方
    /// </summary>
    [TemplatePart(Name = "btnStart", Type = typeof(Button))]
    public partial class CustomTemplate : Control
    {
        #region 状态与界面

        private RunningState runningState = RunningState.IDLE;

        /// <summary>
        /// 运行状态；设置后按状态与语言更新运行按钮标题（可在工作线程设置）
        /// </summary>
        public RunningState MState
        {
            get { return runningState; }
            set
            {
                // The field changes at once on the calling thread, while the caption update is
                // queued to the UI thread. BeginInvoke therefore lets OPC and task threads set the
                // state without blocking.
                runningState = value;
                Dispatcher.BeginInvoke(new Action(() => ChangeLanguage(Mtd.Language)));
            }
        }

        public RunButtonNotify RunButtonAttribute { get; private set; }

        public AlarmNotify Alarm { get; private set; }

        public BarcodeNotify BarcodeNotify { get; private set; }

        public MachineParametersNotify MachineParametersNotify { get; private set; }

        public MeasuringRealValueNotify MeasuringRealValue { get; private set; }

        /// <summary>
        /// 手动模式按“配方选择”时发出；默认由 ChooseFormula 读取选中的配方
        /// </summary>
        public event ManualMode.ManualModeEventArgs FormulaToChoose;

        /// <summary>
        /// Set in OnApplyTemplate. It stays null until the template is applied, or if the template
        /// has no btnStart.
        /// </summary>
        private Button btnStart;

        private ManualMode winManualMode;

        // One log list per thread, since callbacks, workers and tasks log at the same time.
        [ThreadStatic]
        static ArrayList arrLog;

        #endregion

        #region 工单

        /// <summary>
        /// Holds CommType, which every device call checks to choose between fbsScale and opcScale.
        /// </summary>
        private SystemSetting systemSetting;

        /// <summary>
        /// 生产中的工单
        /// </summary>
        public WorkOrderModel CurrentWorkOrder { get; private set; }

        /// <summary>
        /// 排入生产的工单，最后一个为当前的
        /// </summary>
        public Queue<WorkBatch> QueueWorkBatchs { get; private set; }

        /// <summary>
        /// 当前工单的配方明细
        /// </summary>
        private DataTable formulaLines;

        /// <summary>
        /// PLC 配方区的桶位数（设置 MaxWeighingBatch）
        /// </summary>
        private int maxWeighingBatch;

        private B_WorkOrder bWorkOrder = new B_WorkOrder();

        private B_MenuForms bMenuForms = new B_MenuForms();

        private PrintBarcode printBarcode;

        private PrintBarcode printErrorBarcode;

        #endregion

        #region 设备

        /// <summary>
        /// The OPC server, its first channel and opcScale exist only when CommType is 1, and
        /// fbsScale only when it is 0.
        /// </summary>
        private OPCDeviceService.Server OPCServer;

        private OPCDeviceService.Device.Channel opcChannel;

        private OPCScale opcScale;

        private FBSScale fbsScale;

        private BarcodeScanning barcodeScanning;

        /// <summary>
        /// PLC 报警组各点位（ClientHandle）的当前值
        /// </summary>
        private Dictionary<int, bool> dicAlarms = new Dictionary<int, bool>();

        #endregion

        static CustomTemplate()
        {
            // Lets the theme's generic style supply the control template; its btnStart part is
            // wired in OnApplyTemplate.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomTemplate), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        public CustomTemplate()
        {
            // The notify objects are created before InitScale, which fills
            // MachineParametersNotify.Formulas.
            RunButtonAttribute = new RunButtonNotify();
            Alarm = new AlarmNotify();
            BarcodeNotify = new BarcodeNotify();
            MachineParametersNotify = new MachineParametersNotify();
            MeasuringRealValue = new MeasuringRealValueNotify();
            QueueWorkBatchs = new Queue<WorkBatch>();
            // ChooseFormula is the default FormulaToChoose handler, and any later subscribers run
            // after it.
            FormulaToChoose += ChooseFormula;
            MState = RunningState.IDLE;
            // Setup errors are logged inside InitScale, so construction succeeds even without a
            // working device.
            InitScale();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (btnStart != null)
            {
                // Detaching from the previous button keeps a re-applied template from leaving a
                // handler on the old button or adding a second one.
                btnStart.Click -= btnStart_Click;
            }
            btnStart = GetTemplateChild("btnStart") as Button;
            if (btnStart != null)
            {
                btnStart.Click += btnStart_Click;
            }
        }

        /// <summary>
        /// 读取设置（appSettings），连接 CommType 所选的 PLC 通讯（设备配置的第一个服务）与扫描枪
        /// </summary>
        private void InitScale()
        {
            // Any failure, such as a missing appSetting that makes int.Parse throw, is logged and
            // ends setup early. The scale objects may then stay null, which is why the device
            // calls check for null.
            try
            {
                systemSetting = new SystemSetting();
                systemSetting.CommType = Mtd.CommType;
                systemSetting.MachineID = int.Parse(ConfigurationManager.AppSettings["MachineID"]);
                systemSetting.PrintBarcode = bool.Parse(ConfigurationManager.AppSettings["PrintBarcode"]);
                systemSetting.ScanBarcodeCOM = ConfigurationManager.AppSettings["ScanBarcodeCOM"];
                systemSetting.BucketLowGaugeValue = int.Parse(ConfigurationManager.AppSettings["BucketLowGaugeValue"]);
                // MaxWeighingBatch sizes the PLC formula area for automatic runs; manual writes
                // replace it with 1.
                maxWeighingBatch = int.Parse(ConfigurationManager.AppSettings["MaxWeighingBatch"]);

                MachineParametersNotify.Formulas = new B_FormulaRecheck().GetFormulas();
                printBarcode = new PrintBarcode("Product");
                printErrorBarcode = new PrintBarcode("Error");

                barcodeScanning = new BarcodeScanning(systemSetting.ScanBarcodeCOM);
                barcodeScanning.BucketNOTimerEnd += BarcodeScanning_BucketNOTimerEnd;
                barcodeScanning.ScanBarcodeOKTimerEnd += BarcodeScanning_ScanBarcodeOKTimerEnd;
                barcodeScanning.AddBarcodeComplete += BarcodeScanning_AddBarcodeComplete;
                barcodeScanning.ScanBarcodeComplete += BarcodeScanning_ScanBarcodeComplete;

                // CommType 0 uses the first configured fieldbus service. Its upload-end and
                // manual-signal events share their handlers with the OPC branch.
                if (systemSetting.CommType == 0)
                {
                    fbsScale = new FBSScale(LoadDeviceXml.listDeviceServices[0]);
                    fbsScale.SystemRunComplete += Scale_SystemRunComplete;
                    fbsScale.ManualMeasuringSignalWriteComplete += Scale_ManualMeasuringSignalWriteComplete;
                    fbsScale.DataUpLoadMeasureBucketComplete += ManualMeasuringFlagStateOFF;
                }
                else if (systemSetting.CommType == 1)
                {
                    // Only the first OPC server and its first channel are used. The alarm handler
                    // also reads opcChannel to name alarm points.
                    OPCDeviceService.Device.Server setting = LoadDeviceXml.listOPCDeviceServices[0];
                    opcChannel = setting.listChannels[0];
                    OPCServer = new OPCDeviceService.Server(setting);
                    OPCServer.OPCServerShutDown += OPCServer_OPCServerShutDown;
                    // opcScale wraps the server and channel, and every PLC read and write over OPC
                    // goes through it.
                    opcScale = new OPCScale(OPCServer, opcChannel);
                    opcScale.SystemRunComplete += Scale_SystemRunComplete;
                    // 复位：重启交握完成后初始化复位点位，完成后回到待机
                    opcScale.SystemRestartComplete += opcScale.SystemReset;
                    // After SystemRestart, an OPC reset reaches IDLE through this event.
                    opcScale.SystemResetComplete += () => MState = RunningState.IDLE;
                    // 配方下载交握：PC 交握 ON 后写配方，写完等 PLC 请求 OFF，再写 PC 交握 OFF
                    opcScale.SaveParameterComplete += opcScale_SaveParameterComplete;
                    // Each completion event starts the next step, so these subscriptions make up
                    // the whole handshake; dropping one stalls it at that step.
                    opcScale.FormulaReceiveONComplete += opcScale.GetFormulaPLCRepuest;
                    opcScale.FormulaRequestComplete += () => opcScale.FormulaPCHandShake(false);
                    // In manual mode the download signal is raised only here, once the formula
                    // write completes.
                    opcScale.FormulaManualWriteComplete += () => opcScale.ManualMeasuringSignalWrite(true, ManualMeasuringSignal.DownloadManualFormulaSignal);
                    // 数据上传交握：PC 交握 ON 后读各料仓重量，记下一批后等 PLC 请求 OFF，再写 PC 交握 OFF
                    opcScale.DataUpLoadReceiveONComplete += opcScale.BucketWeighingRead;
                    opcScale.DataUpLoadBucketComplete += opcScale_DataUpLoadBucketComplete;
                    opcScale.DataUpLoadRequestComplete += () => opcScale.DataUploadPCHandShake(false);
                    opcScale.DataUpLoadMeasureBucketComplete += ManualMeasuringFlagStateOFF;
                    opcScale.ManualMeasuringSignalWriteComplete += Scale_ManualMeasuringSignalWriteComplete;
                    opcScale.RealTimeValue += opcScale_RealTimeValue;
                    // Values {1: 12.5, 2: 0} display as "1: 12.5  2: 0", formatted with the
                    // current culture.
                    opcScale.ScaleRealTimeValue += (Dictionary<int, double> dicValue) =>
                    {
                        MeasuringRealValue.ScaleValue = string.Join("  ", dicValue.Select(n => n.Key + ": " + n.Value));
                    };
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        #region 运行

        /// <summary>
        /// 取下一张工单（生产中的优先，其次排队的），置为生产中，读配方：现场总线直接写入下一批的配方，
        /// OPC 等 PLC 申请配方时写入；并检查料仓缺料。没有工单时返回 false
        /// </summary>
        protected virtual bool GetWorkOrder()
        {
            try
            {
                DataTable dt = bWorkOrder.GetNextWorkOrder();
                // Only the first returned row is used. An empty result logs and returns false,
                // leaving CurrentWorkOrder as it was.
                if (dt.Rows.Count == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("没有待生产的工单");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, "CustomTemplate");
                    return false;
                }
                DataRow row = dt.Rows[0];
                CurrentWorkOrder = new WorkOrderModel();
                // Columns are converted directly, so a null Batch or FinishBatch throws into the
                // catch before the order is marked started.
                CurrentWorkOrder.WorkOrderNo = row["WorkOrderNo"].ToString();
                CurrentWorkOrder.Batch = Convert.ToInt32(row["Batch"]);
                CurrentWorkOrder.FinishBatch = Convert.ToInt32(row["FinishBatch"]);
                CurrentWorkOrder.FormulaCode = row["FormulaCode"].ToString();
                CurrentWorkOrder.FormulaName = row["FormulaName"].ToString();
                bWorkOrder.StartWorkOrder(CurrentWorkOrder.WorkOrderNo);
                QueueWorkBatchs.Enqueue(new WorkBatch { WorkOrderNo = CurrentWorkOrder.WorkOrderNo, FinishBatch = CurrentWorkOrder.FinishBatch });
                // formulaLines is reused for every later batch of this order until isUpdateFormula
                // forces a reread.
                formulaLines = bWorkOrder.GetWorkOrderFormula(CurrentWorkOrder.WorkOrderNo);

                arrLog = new ArrayList();
                arrLog.Add(string.Format("开始工单 {0}，配方 {1}，已完成 {2}/{3} 批", CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.FormulaCode, CurrentWorkOrder.FinishBatch, CurrentWorkOrder.Batch));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, "CustomTemplate");

                // Stock is checked and the PC alarm written before any formula reaches the PLC.
                GetMaterialStock(true);
                if (systemSetting.CommType == 0)
                {
                    if (fbsScale != null)
                    {
                        // The next batch is FinishBatch + 1: with 2 of 5 batches done, batch 3's
                        // formula is written at once.
                        fbsScale.FormulaWrite(ScaleFormula.GetBucketFormula(formulaLines, CurrentWorkOrder.FinishBatch + 1));
                    }
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                        // OPC writes no formula here. These lines reset what ONFormulaWrite sets
                        // for a manual write.
                        opcScale.IsManual = false;
                        opcScale.MaxWeighingBatch = maxWeighingBatch;
                        opcScale.listFormulas = ScaleFormula.GetSilos();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
                // Any failure logs and reports that no work order was started.
                return false;
            }
        }

        /// <summary>
        /// 复位：现场总线把 PC 置位的点位写回 0 后回到待机；OPC 走重启交握，复位点位初始化完成后回到待机
        /// </summary>
        protected virtual void SystemReset()
        {
            try
            {
                if (systemSetting.CommType == 0)
                {
                    // On fieldbus the state goes to IDLE as soon as ResetSystemBool returns. On
                    // OPC, SystemRestart only starts the handshake, and the state waits for
                    // SystemResetComplete.
                    ResetSystemBool();
                    MState = RunningState.IDLE;
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                        opcScale.SystemRestart();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// Both scale types raise this event. It is the only place in this code that sets RUNNING.
        /// </summary>
        private void Scale_SystemRunComplete()
        {
            MState = RunningState.RUNNING;
        }

        /// <summary>
        /// PLC 申请配方（PC 交握 ON 写入完成）：写入未完成的当前工单下一批的配方；配方改过时先重读
        /// </summary>
        private void opcScale_SaveParameterComplete(SystemSettingTypeEnum systemSettingType)
        {
            try
            {
                if (systemSettingType == SystemSettingTypeEnum.FormulaDown && CurrentWorkOrder != null && !CurrentWorkOrder.isComplete)
                {
                    // A changed formula is reread once and the flag is cleared, so later batches
                    // reuse the new lines.
                    if (CurrentWorkOrder.isUpdateFormula)
                    {
                        formulaLines = bWorkOrder.GetWorkOrderFormula(CurrentWorkOrder.WorkOrderNo);
                        CurrentWorkOrder.isUpdateFormula = false;
                    }
                    opcScale.FormulaWrite(new List<FormulaDetailModel> { ScaleFormula.GetBucketFormula(formulaLines, CurrentWorkOrder.FinishBatch + 1) }, 0);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// PLC 上传一批的各料仓重量：记入数据库，更新工单批数，打印这一批的标签；做完工单回到待机。然后等 PLC 请求 OFF
        /// </summary>
        private void opcScale_DataUpLoadBucketComplete(Dictionary<int, double> dicValue)
        {
            try
            {
                if (CurrentWorkOrder != null && !CurrentWorkOrder.isComplete)
                {
                    // The returned value is treated as the batch just finished. With Batch 5, a
                    // return of 5 marks the order complete and the state goes to IDLE.
                    int batch = bWorkOrder.AddBatchWeighing(CurrentWorkOrder.WorkOrderNo, dicValue);
                    bool isComplete = batch >= CurrentWorkOrder.Batch;
                    UpdateWorkOrderBatch(CurrentWorkOrder.WorkOrderNo, batch, isComplete);
                    WorkOrderCompletionBarcodeModel model = bWorkOrder.GetWorkOrderCompletionBarcode(CurrentWorkOrder.WorkOrderNo, batch);
                    // Dispatcher.Invoke blocks this handler until the label has been printed on
                    // the UI thread, and only then is the PLC request awaited.
                    Dispatcher.Invoke(new Action(() => PrintBarcode(model)));
                    if (isComplete)
                    {
                        MState = RunningState.IDLE;
                    }
                }
                // The PLC request is awaited even when no order is active, so the upload handshake
                // carries on.
                opcScale.GetDataUploadPLCRepuest();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// PLC 报警点位变化：更新报警文字；有报警时为异常状态，报警全部解除后回到待机
        /// </summary>
        private void opcScale_RealTimeValue(string RealTimeTag, Dictionary<int, bool> dicValue)
        {
            try
            {
                if (RealTimeTag != "Alarm")
                {
                    return;
                }
                List<string> alarms;
                // The lock serializes concurrent OPC callbacks. Changes merge into dicAlarms, so a
                // callback that carries only the changed points keeps the others' last values.
                lock (dicAlarms)
                {
                    foreach (KeyValuePair<int, bool> value in dicValue)
                    {
                        dicAlarms[value.Key] = value.Value;
                    }
                    // Active alarms are named in the group's item order. With handle 3 true and
                    // handle 4 false, only item 3's name is listed. A missing Alarm group throws
                    // and is logged.
                    alarms = opcChannel.listGroups.First(g => g.Name == "Alarm").listItems.Where(n => dicAlarms.ContainsKey(n.ClientHandle) && dicAlarms[n.ClientHandle]).Select(n => n.Name).ToList();
                }
                Alarm.Alarms = alarms;
                if (alarms.Count > 0)
                {
                    MState = RunningState.Error;
                }
                else if (MState == RunningState.Error)
                {
                    MState = RunningState.IDLE;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        #endregion

        #region 手动模式

        /// <summary>
        /// 读取手动模式中选中的配方，作为手动写入的一桶配方（批号 1）
        /// </summary>
        private void ChooseFormula(object obj)
        {
            try
            {
                // The selection is read from MachineParametersNotify.FormulaCode and built as
                // batch 1.
                DataTable lines = bWorkOrder.GetFormulaDetail(MachineParametersNotify.FormulaCode);
                FormulaDetailModel model = ScaleFormula.GetBucketFormula(lines, 1);
                model.FormulaNo = MachineParametersNotify.FormulaCode;
                // A formula with no lines leaves ProductNo as an empty string.
                model.ProductNo = lines.Rows.Count > 0 ? lines.Rows[0]["FormulaName"].ToString() : "";
                MachineParametersNotify.FormulaDetail = model;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// 手动写入一桶配方，写完发出手动配方下载信号（脉冲结束后恢复参数保存按钮）
        /// </summary>
        public virtual void ONFormulaWrite(FormulaDetailModel FormulaDetailModel)
        {
            try
            {
                // When no formula is chosen, nothing is written and the save button is left as it
                // is.
                if (FormulaDetailModel == null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("未选择配方，不写入");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, TypeHelper.GetIns().GetDescription<LogTypeEnum>(LogTypeEnum.ManualMeasuring));
                    return;
                }
                winManualMode.FormulaWriteButtonState(true);
                if (systemSetting.CommType == 0)
                {
                    if (fbsScale != null)
                    {
                        fbsScale.FormulaWrite(FormulaDetailModel);
                        // Fieldbus raises the download signal right after the write, whereas OPC
                        // raises it from FormulaManualWriteComplete.
                        fbsScale.ManualMeasuringSignalWrite(true, ManualMeasuringSignal.DownloadManualFormulaSignal);
                    }
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                        // 手动只写一个桶位，写完由 FormulaManualWriteComplete 发出下载信号
                        opcScale.IsManual = true;
                        // A manual write limits the PLC area to one slot. GetWorkOrder sets
                        // IsManual back to false and restores MaxWeighingBatch from config for
                        // automatic runs.
                        opcScale.MaxWeighingBatch = 1;
                        opcScale.listFormulas = ScaleFormula.GetSilos();
                        opcScale.FormulaWrite(new List<FormulaDetailModel> { FormulaDetailModel }, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// 写手动计量开始信号；写 false（计量结束）时读回计量重量交给手动窗口
        /// </summary>
        protected virtual void MeasurementStart(bool value)
        {
            try
            {
                if (systemSetting.CommType == 0)
                {
                    if (fbsScale != null)
                    {
                        fbsScale.ManualMeasuringSignalWrite(value, ManualMeasuringSignal.StartTheManualMeasurement);
                        // Weights are read only after the stop signal has been written. OPC passes
                        // the chosen formula's Batch, or 0 when none is chosen.
                        if (!value)
                        {
                            fbsScale.MeasuringBucketWeighingRead();
                        }
                    }
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                        opcScale.ManualMeasuringSignalWrite(value, ManualMeasuringSignal.StartTheManualMeasurement);
                        if (!value)
                        {
                            opcScale.MeasuringBucketWeighingRead(MachineParametersNotify.FormulaDetail == null ? 0 : MachineParametersNotify.FormulaDetail.Batch);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// 写手动停止计量信号
        /// </summary>
        protected virtual void StopWeighing(bool value)
        {
            try
            {
                if (systemSetting.CommType == 0)
                {
                    if (fbsScale != null)
                    {
                        // Same routing as MeasurementStart, but with no weight read-back.
                        fbsScale.ManualMeasuringSignalWrite(value, ManualMeasuringSignal.ManualStopWeighing);
                    }
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                        opcScale.ManualMeasuringSignalWrite(value, ManualMeasuringSignal.ManualStopWeighing);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        #endregion

        #region 条码扫描

        /// <summary>
        /// 读料仓库存，记下低于缺料值的料仓；isAlarm 时按是否缺料写 PC 报警
        /// </summary>
        protected virtual void GetMaterialStock(bool isAlarm)
        {
            try
            {
                // Stock is compared with BucketLowGaugeValue. With a value of 50 and stocks of 30,
                // 80 and 10 in channels 1, 2 and 3, LowStock shows "1,3" and the alarm is set. A
                // null Stock throws, leaving LowStock unchanged.
                List<string> lowStock = bMenuForms.GetBuckets().Rows.Cast<DataRow>().Where(r => Convert.ToDecimal(r["Stock"]) < systemSetting.BucketLowGaugeValue).Select(r => r["ChannelNo"].ToString()).ToList();
                BarcodeNotify.LowStock = string.Join(",", lowStock);
                // With isAlarm false only the display updates, and the PLC alarm keeps its last
                // value.
                if (isAlarm)
                {
                    if (systemSetting.CommType == 0)
                    {
                        if (fbsScale != null)
                        {
                            fbsScale.PCAlarmWrite(lowStock.Count > 0);
                        }
                    }
                    else if (systemSetting.CommType == 1)
                    {
                        if (opcScale != null)
                        {
                            opcScale.PCAlarmWrite(lowStock.Count > 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// 料仓号保持时间到：PLC 复位料仓号
        /// </summary>
        protected virtual void OnBucketNOTimerEnd(Dictionary<string, int> dicValue)
        {
            // Both timer handlers only forward the dictionary. For example, BarcodeScanningOK 1
            // with BucketNo 0 clears the bucket number but keeps the flag.
            WirteBarcodeCodeScanning(dicValue);
        }

        /// <summary>
        /// 扫描旗标保持时间到：PLC 复位扫描旗标
        /// </summary>
        protected virtual void OnScanBarcodeOKTimerEnd(Dictionary<string, int> dicValue)
        {
            WirteBarcodeCodeScanning(dicValue);
        }

        /// <summary>
        /// 扫到的条码有料仓：显示条码与料仓号，把料仓号与扫描旗标写给 PLC
        /// </summary>
        protected virtual void OnScanBarcodeComplete(int BucketNO, object obj)
        {
            // The display is updated before the PLC write, so it shows the scan even if that write
            // fails and is logged.
            BarcodeNotify.Barcode = obj.ToString();
            BarcodeNotify.BucketNo = BucketNO;
            WirteBarcodeCodeScanning(new Dictionary<string, int> { { "BarcodeScanningOK", 1 }, { "BucketNo", BucketNO } });
        }

        /// <summary>
        /// Routes scan values to whichever scale CommType selects. When neither scale was created,
        /// the values are dropped without notice.
        /// </summary>
        private void WirteBarcodeCodeScanning(Dictionary<string, int> dicValue)
        {
            try
            {
                if (systemSetting.CommType == 0)
                {
                    if (fbsScale != null)
                    {
                        fbsScale.WirteBarcodeCodeScanning(dicValue);
                    }
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                        opcScale.WirteBarcodeCodeScanning(dicValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        #endregion
    }
}
