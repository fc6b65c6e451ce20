/*
 * Runs the operator side of the scale: it prints the completion and error barcode labels, runs the
 * state machine behind the run button, pulses manual-mode PLC signals and forwards callbacks from
 * barcode scanning and the OPC server. Apart from the OPC server disconnect, scale commands are
 * routed by systemSetting.CommType: 0 goes to fbsScale and 1 goes to opcScale. Nothing is sent for
 * any other value, or when the chosen scale object is null. MState, CurrentWorkOrder,
 * winManualMode and arrLog are shared and replaced across these methods, so each run or manual
 * step depends on the state the previous call left behind. Manual signals are pulsed: a completed
 * write of true comes back through Scale_ManualMeasuringSignalWriteComplete, which schedules a
 * delayed write of false for the same signal. Most methods catch every exception and log it
 * instead of passing it on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CustomScale.Business;
using CustomScale.Business.Common;
using CustomScale.Business.Common.SystemManage;
using CustomScale.Business.Common.SystemManage.SystemClass;
using CustomScale.Business.Common.SystemManage.SystemEnum;
using CustomScale.Business.CustomModel;
using CustomScale.Business.CustomScale;
using CustomScale.Business.PropertyUI;
using CustomScale.Business.ReportRecord;
using CustomScale.Business.SystemConfig;
using Common;
using OPCAutomation;
using OPCDeviceService;
using AutoScale.Model;
using LogType = Common.Log.LogType;

namespace CustomScale
{
    public partial class CustomTemplate : Control
    {
        /// <summary>
        /// Fills the text fields and barcodes of the printBarcode template from the completed batch
        /// and prints one label. If any weighing record is flagged with an error, it then prints
        /// the error label as well. Nothing is printed when label printing is turned off in
        /// systemSetting or when no template is loaded. Any exception, including one from the
        /// printer call, is logged and not rethrown.
        /// </summary>
        private void PrintBarcode(WorkOrderCompletionBarcodeModel workOrderCompletionBarcodeModel)
        {
            try
            {
                if (!systemSetting.PrintBarcode)
                {
                    return;
                }
                if (printBarcode != null)
                {
                    if (printBarcode.printWords != null)
                    {
                        foreach (PrintBarcode.PrintWord printWord in printBarcode.printWords)
                        {
                            String resourceKey = printWord.Text;
                            // Each field's Text is tried as a resource key first, so the label
                            // prefix follows the current UI language. If no resource has that key,
                            // the Text itself is used as the prefix.
                            string prefix = System.Windows.Application.Current.TryFindResource(resourceKey) == null ? resourceKey : System.Windows.Application.Current.TryFindResource(resourceKey).ToString();
                            // Only the keys listed below get content. Template words with any
                            // other key keep whatever Content they already had.
                            switch (printWord.Key)
                            {
                                case "WorkCommand":
                                    printWord.Content = prefix + workOrderCompletionBarcodeModel.WorkOrderNo;
                                    break;
                                case "Batch":
                                    printWord.Content = prefix + workOrderCompletionBarcodeModel.Batch;
                                    break;
                                case "FormulaName":
                                    printWord.Content = prefix + workOrderCompletionBarcodeModel.ProductNo;
                                    break;
                                case "MaterialPackageWeight":
                                    // Sums the WeighingValue of every record and multiplies by
                                    // 1000 for display in grams. For example, records of 0.25 and
                                    // 0.125 give 0.375 × 1000 = 375, printed as "375 g". With no
                                    // record list the total is 0.
                                    double totalGrams = workOrderCompletionBarcodeModel.listWeighingRecordModels == null ? 0d : workOrderCompletionBarcodeModel.listWeighingRecordModels.Sum(av => (double)av.WeighingValue) * 1000d;
                                    printWord.Content = prefix + totalGrams + " g";
                                    break;
                                case "MachineName":
                                    printWord.Content = prefix + systemSetting.MachineID;
                                    break;
                                case "WeighingTime":
                                    printWord.Content = prefix + DateTime.Now.ToString();
                                    break;
                                case "EffectiveTime":
                                    // The effective time is always the print time plus seven days.
                                    // Both times use the default DateTime string format of the
                                    // current culture.
                                    printWord.Content = prefix + DateTime.Now.AddDays(7).ToString();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    if (printBarcode.printCodes != null)
                    {
                        // Each barcode carries the batch barcode (work order and batch, as in
                        // WO20261201-002), the one the recheck records keep.
                        printBarcode.printCodes.ForEach((c) => c.Content = workOrderCompletionBarcodeModel.WorkOrderNo + "-" + workOrderCompletionBarcodeModel.Batch.ToString("000"));
                    }
                    // Printing happens only after every word and code has been filled, so the
                    // label carries this batch's values.
                    printBarcode.TSCBarcodePrint();
                    if (workOrderCompletionBarcodeModel.listWeighingRecordModels != null)
                    {
                        // A record counts as an error when IsError is anything other than 0. The
                        // error label is printed only after the normal label has been sent.
                        if (workOrderCompletionBarcodeModel.listWeighingRecordModels.Where(err => err.IsError != 0).Count() > 0)
                        {
                            PrintErrorBarcode(workOrderCompletionBarcodeModel);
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
        /// Fills and prints the printErrorBarcode template. It shows the work order, the batch, one
        /// headline error from the record with PrintError 1, and a grid of up to twenty station
        /// errors from records with PrintError 2. The same settings check and null template check
        /// as the normal label apply.
        /// </summary>
        private void PrintErrorBarcode(WorkOrderCompletionBarcodeModel workOrderCompletionBarcodeModel)
        {
            try
            {
                if (!systemSetting.PrintBarcode)
                {
                    return;
                }
                if (printErrorBarcode != null)
                {
                    if (printErrorBarcode.printWords != null)
                    {
                        // Every field is cleared first, so grid cells left unused by this batch
                        // print blank instead of showing values from the previous error label.
                        printErrorBarcode.printWords.ForEach((c) => c.Content = "");
                        if (workOrderCompletionBarcodeModel.listWeighingRecordModels != null)
                        {
                            PrintBarcode.PrintWord printWord = printErrorBarcode.printWords.Where(name => name.Key == "WorkCommand").FirstOrDefault();
                            if (printWord != null)
                            {
                                // Unlike the normal label, Text is used here as written and is not
                                // looked up as a resource key.
                                printWord.Content = printWord.Text + workOrderCompletionBarcodeModel.WorkOrderNo;
                            }
                            printWord = printErrorBarcode.printWords.Where(name => name.Key == "Batch").FirstOrDefault();
                            if (printWord != null)
                            {
                                printWord.Content = printWord.Text + workOrderCompletionBarcodeModel.Batch;
                            }
                            printWord = printErrorBarcode.printWords.Where(name => name.Key == "RowError").FirstOrDefault();
                            if (printWord != null)
                            {
                                // Only the first record with PrintError 1 is shown. If there is
                                // none, the RowError field stays empty.
                                WeighingRecordModel weighingRecordModel = workOrderCompletionBarcodeModel.listWeighingRecordModels.Where(pe => pe.PrintError == 1).FirstOrDefault();
                                if (weighingRecordModel != null)
                                {
                                    // The prefix here comes from AlarmStation rather than from the
                                    // field's Text. The value is scaled by 1000 to grams in the
                                    // same way as the package weight.
                                    printWord.Content = workOrderCompletionBarcodeModel.AlarmStation + (double)(weighingRecordModel.WeighingValue * 1000) + " g";
                                }
                            }

                            // The grid is filled row by row, four columns per row, over rows 1 to
                            // 5. Field keys follow the pattern RowStationError_RR_CC with
                            // two-digit numbers. For example, the fifth error record lands in
                            // RowStationError_02_01.
                            int row = 1;
                            int column = 1;
                            // Records are taken in ChannelNo_Sort order, so grid cells follow
                            // channel order and not the order of the list.
                            foreach (WeighingRecordModel weighingRecordModel in workOrderCompletionBarcodeModel.listWeighingRecordModels.OrderBy(cns => cns.ChannelNo_Sort))
                            {
                                if (weighingRecordModel.PrintError == 2)
                                {
                                    // After row 5 is full, row becomes 6, which matches no case.
                                    // Any further error records are skipped without being shown.
                                    switch (row)
                                    {
                                        case 1:
                                        case 2:
                                        case 3:
                                        case 4:
                                        case 5:
                                            switch (column)
                                            {
                                                case 1:
                                                case 2:
                                                case 3:
                                                    printWord = printErrorBarcode.printWords.Where(name => name.Key == "RowStationError_" + String.Format("{0:00}", row) + "_" + String.Format("{0:00}", column)).FirstOrDefault();
                                                    if (printWord != null)
                                                    {
                                                        // Each cell shows the channel number in brackets,
                                                        // then the weight in grams, for example "[3]250 g".
                                                        printWord.Content = "[" + weighingRecordModel.ChannelNo_Sort + "]" + (double)(weighingRecordModel.WeighingValue * 1000) + " g";
                                                    }
                                                    column = column + 1;
                                                    break;
                                                case 4:
                                                    printWord = printErrorBarcode.printWords.Where(name => name.Key == "RowStationError_" + String.Format("{0:00}", row) + "_" + String.Format("{0:00}", column)).FirstOrDefault();
                                                    if (printWord != null)
                                                    {
                                                        printWord.Content = "[" + weighingRecordModel.ChannelNo_Sort + "]" + (double)(weighingRecordModel.WeighingValue * 1000) + " g";
                                                    }
                                                    // The fourth column wraps: the column goes back to 1
                                                    // and the next record starts a new row.
                                                    column = 1;
                                                    row = row + 1;
                                                    break;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // The label is printed even when the record list is null. In that case it
                    // carries only the cleared fields.
                    printErrorBarcode.TSCBarcodePrint();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }
        /// <summary>
        /// Toggles the PLC mode from the current state. IDLE sends false and goes MANUAL, MANUAL sends
        /// true and goes IDLE. Any other state sends nothing, so the mode cannot be switched while a
        /// run is in progress.
        /// </summary>
        public void AutoManualMode()
        {
            // Exceptions from the PLC calls are logged. Because MState is assigned after the call,
            // a call that throws leaves the state unchanged.
            try
            {
                if (MState == RunningState.IDLE)
                {
                    if (systemSetting.CommType == 0)
                    {
                        if (fbsScale != null)
                        {
                            fbsScale.AutoManual(false);
                        }
                    }
                    else if (systemSetting.CommType == 1)
                    {
                        if (opcScale != null)
                        {
                            opcScale.Auto_Maunal(false);
                        }
                    }
                    MState = RunningState.MANUAL;
                }
                else if (MState == RunningState.MANUAL)
                {
                    if (systemSetting.CommType == 0)
                    {
                        if (fbsScale != null)
                        {
                            fbsScale.AutoManual(true);
                        }
                    }
                    else if (systemSetting.CommType == 1)
                    {
                        if (opcScale != null)
                        {
                            opcScale.Auto_Maunal(true);
                        }
                    }
                    MState = RunningState.IDLE;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// Re-reads the run button caption for the current runningState from the application
        /// resources, so the caption follows a language switch. It then lets the alarm display
        /// refresh itself. FindResource throws when a key is missing; the exception is logged and
        /// the alarm refresh is then skipped as well.
        /// </summary>
        public void ChangeLanguage(string Language)
        {
            try
            {
                switch (runningState)
                {
                    case RunningState.IDLE:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                        break;
                    case RunningState.Ready:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                        break;
                    case RunningState.RUNNING:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                        break;
                    case RunningState.Pause:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                        break;
                    case RunningState.MANUAL:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                        break;
                    case RunningState.Error:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                        break;
                    default:
                        break;
                }

                if (Alarm != null)
                {
                    Alarm.AlarmChange();
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }

        }

        /// <summary>
        /// Records the finished batch count and completion flag. It returns true only when the
        /// given number matches the current work order. The newest queued batch is updated too, but
        /// only when it belongs to the same work order. A null current order, a different number or
        /// any exception returns false and changes nothing further.
        /// </summary>
        public virtual bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            try
            {

                if (CurrentWorkOrder != null)
                {
                    if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                    {
                        CurrentWorkOrder.FinishBatch = Batch;
                        CurrentWorkOrder.isComplete = isComplete;
                        // LastOrDefault takes the most recently queued batch. An empty queue gives
                        // null and skips that update.
                        WorkBatch lastWorkBatch = QueueWorkBatchs.LastOrDefault();
                        if (lastWorkBatch != null)
                        {
                            if (lastWorkBatch.WorkOrderNo == strWorkOrderNO)
                            {
                                lastWorkBatch.FinishBatch = Batch;
                                lastWorkBatch.isComplete = isComplete;
                            }
                        }

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Marks the current work order so its formula is treated as needing an update.
        /// </summary>
        public void UpdateWorkOrderParameter(string WorkOrderNo)
        {
            try
            {
                // An empty work order number means no order is loaded, so the flag is not set. A
                // null CurrentWorkOrder throws here; the exception is caught and logged.
                if (CurrentWorkOrder.WorkOrderNo != "")
                {
                    CurrentWorkOrder.isUpdateFormula = true;
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }

        }

        /// <summary>
        /// Releases the fieldbus scale connection when CommType is 0.
        /// </summary>
        private void ResetSystemBool()
        {
            try
            {
                if (systemSetting.CommType == 0)
                {
                    if (fbsScale != null)
                    {
                        fbsScale.Dispose();
                    }
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }

        }

        /// <summary>
        /// Handler for the OPC server shutdown notice. It only tells the operator to restart the
        /// program, in a modal message box.
        /// </summary>
        private void OPCServer_OPCServerShutDown(string Reason)
        {
            try
            {
                MessageBox.Show("OPC Server is shutting down,Please restart your program");

            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, LogType.DEBUG);
            }

        }

        /// <summary>
        /// Closes the OPC server connection when one exists. Failures are logged at DEBUG level
        /// rather than as errors.
        /// </summary>
        public void DisConnectServer()
        {
            try
            {
                if (OPCServer != null)
                {
                    OPCServer.MyServer.Disconnect();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DEBUG);
            }
        }

        /// <summary>
        /// A single button steps the machine through its states. IDLE loads a work order and starts
        /// the run. Ready resets the system. RUNNING pauses. Pause resumes. MANUAL opens the
        /// manual-mode dialog. Error and any other state do nothing.
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (runningState)
                {
                    case RunningState.IDLE:
                        // BarcodeNotify is disposed before a new run starts.
                        BarcodeNotify.Dispose();

                        // The state moves to Ready and SystemRun is sent only when GetWorkOrder
                        // returns true. Otherwise the machine stays IDLE.
                        if (GetWorkOrder())
                        {
                            MState = RunningState.Ready;
                            if (systemSetting.CommType == 0)
                            {
                                if (fbsScale != null)
                                {
                                    fbsScale.SystemRun();
                                }
                            }
                            else if (systemSetting.CommType == 1)
                            {
                                if (opcScale != null)
                                {
                                    opcScale.SystemRun();
                                }
                            }
                        }

                        break;
                    case RunningState.Ready:
                        SystemReset();
                        break;
                    case RunningState.RUNNING:

                        if (systemSetting.CommType == 0)
                        {
                            if (fbsScale != null)
                            {
                                fbsScale.Pause(true);
                            }
                        }
                        else if (systemSetting.CommType == 1)
                        {
                            if (opcScale != null)
                            {
                                opcScale.Pause(true);
                            }
                        }
                        // MState is set after the pause command, so the state changes even when no
                        // scale object is present.
                        MState = RunningState.Pause;
                        break;

                    case RunningState.Pause:
                        if (systemSetting.CommType == 0)
                        {
                            if (fbsScale != null)
                            {
                                fbsScale.Pause(false);
                            }
                        }
                        else if (systemSetting.CommType == 1)
                        {
                            if (opcScale != null)
                            {
                                opcScale.Pause(false);
                            }
                        }
                        MState = RunningState.RUNNING;
                        break;
                    case RunningState.MANUAL:

                        // A new dialog is created on every click and wired to the current machine
                        // parameters and live measuring value. Its button events are routed to the
                        // handlers below.
                        winManualMode = new ManualMode(MachineParametersNotify,MeasuringRealValue);
                        winManualMode.FormulaToChoose += winManualMode_FormulaToChoose;
                        winManualMode.ParameterSave += winManualMode_ParameterSave;
                        winManualMode.MeasurementStart += winManualMode_MeasurementStart;
                        winManualMode.StopWeighing += winManualMode_StopWeighing;
                        winManualMode.PlatformUpDown += winManualMode_PlatformUpDown;
                        winManualMode.ConveyorJog += winManualMode_ConveyorJog;

                        // ShowDialog blocks this handler until the operator closes the manual-mode
                        // window.
                        winManualMode.ShowDialog();
                        break;
                    case RunningState.Error:
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }

        }

        /// <summary>
        /// Callback raised after a manual signal write; value is the level that was written. A true
        /// write on a pulsed signal starts a countdown that writes false for that signal: 3000 ms
        /// for formula download and 2000 ms for the others. The completion of that false write
        /// arrives here again and updates the dialog's buttons.
        /// </summary>
        private void Scale_ManualMeasuringSignalWriteComplete(bool value, ManualMeasuringSignal ManualMeasuringSignal)
        {
            try
            {
                arrLog = new ArrayList();
                // The log text is built from the signal name and the written value, and is filed
                // under the ManualMeasuring log category.
                arrLog.Add(String.Format("{0}信号写入{1}成功", ManualMeasuringSignal.ToString(), value));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, TypeHelper.GetIns().GetDescription<LogTypeEnum>(LogTypeEnum.ManualMeasuring));
                switch (ManualMeasuringSignal)
                {
                    case ManualMeasuringSignal.DownloadManualFormulaSignal:
                        if (value)
                        {
                            ManualMeasuringSignalCountdown(3000, ManualMeasuringSignal.DownloadManualFormulaSignal);
                        }
                        else
                        {
                            if (winManualMode != null)
                                winManualMode.FormulaWriteButtonState(false);
                        }
                        break;
                    case ManualMeasuringSignal.MachineUpAndDown:
                        if (value)
                        {
                            ManualMeasuringSignalCountdown(2000, ManualMeasuringSignal.MachineUpAndDown);
                        }
                        else
                        {

                        }

                        break;
                    case ManualMeasuringSignal.ManualMobileChainConveyor:
                        if (value)
                        {
                            ManualMeasuringSignalCountdown(2000, ManualMeasuringSignal.ManualMobileChainConveyor);
                        }
                        else
                        {

                        }
                        break;
                    case ManualMeasuringSignal.StartTheManualMeasurement:

                        if (value)
                        {
                            // Starting a measurement turns the weighing button on as soon as the
                            // true write completes. No countdown is started for this signal.
                            winManualMode.WeighingButtonState(true);
                        }
                        else
                        {

                        }
                        break;
                    case ManualMeasuringSignal.ManualStopWeighing:
                        if (value)
                        {
                            // Stopping is a two-step pulse. The true write schedules a false write
                            // 2000 ms later. When that false write completes, the else branch
                            // turns the weighing button off and calls MeasurementStart(false).
                            ManualMeasuringSignalCountdown(2000, ManualMeasuringSignal.ManualStopWeighing);
                        }
                        else
                        {
                            winManualMode.WeighingButtonState(false);
                            MeasurementStart(false);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// Each manual-mode button handler follows the same pattern: it records the button press in
        /// the ManualMeasuring log, then forwards the action.
        /// </summary>
        void winManualMode_ConveyorJog(object obj)
        {
            arrLog = new ArrayList();
            arrLog.Add("按下链运机运转按钮");
            Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, TypeHelper.GetIns().GetDescription<LogTypeEnum>(LogTypeEnum.ManualMeasuring));
            // Writes true to the chain conveyor signal. When the write completes, the callback
            // above resets it to false after 2000 ms, which gives a jog pulse.
            ConveyorJogStop(true);
        }

        /// <summary>
        /// Writes the given level to the ManualMobileChainConveyor signal on whichever scale
        /// CommType selects.
        /// </summary>
        private void ConveyorJogStop(bool Value)
        {
            try
            {
                if (systemSetting.CommType == 0)
                {
                    if (fbsScale != null)
                    {
                        fbsScale.ManualMeasuringSignalWrite(Value, ManualMeasuringSignal.ManualMobileChainConveyor);
                    }
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                        opcScale.ManualMeasuringSignalWrite(Value, ManualMeasuringSignal.ManualMobileChainConveyor);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        void winManualMode_PlatformUpDown(object obj)
        {
            arrLog = new ArrayList();
            arrLog.Add("按下机台上升下降按钮");
            Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, TypeHelper.GetIns().GetDescription<LogTypeEnum>(LogTypeEnum.ManualMeasuring));
            PlatformUpDown(true);
        }

        /// <summary>
        /// Sends the platform up/down signal to the scale selected by CommType.
        /// </summary>
        private void PlatformUpDown(bool Value)
        {
            try
            {
                if (systemSetting.CommType == 0)
                {
                    if (fbsScale != null)
                    {
                        // The signal is always written as true. The reset to false comes from the
                        // 2000 ms countdown started in the write callback.
                        fbsScale.ManualMeasuringSignalWrite(true, ManualMeasuringSignal.MachineUpAndDown);
                    }
                }
                else if (systemSetting.CommType == 1)
                {
                    if (opcScale != null)
                    {
                        opcScale.ManualMeasuringSignalWrite(true, ManualMeasuringSignal.MachineUpAndDown);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        void winManualMode_StopWeighing(object obj)
        {
            arrLog = new ArrayList();
            arrLog.Add("按下停止计量按钮");
            Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, TypeHelper.GetIns().GetDescription<LogTypeEnum>(LogTypeEnum.ManualMeasuring));
            StopWeighing(true);
        }

        void winManualMode_MeasurementStart(object obj)
        {
            arrLog = new ArrayList();
            arrLog.Add("按下计量开始按钮");
            Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, TypeHelper.GetIns().GetDescription<LogTypeEnum>(LogTypeEnum.ManualMeasuring));
            MeasurementStart(true);
        }

        void winManualMode_ParameterSave(FormulaDetailModel FormulaDetailModel, object obj)
        {
            arrLog = new ArrayList();
            arrLog.Add("按下参数保存按钮");
            Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, TypeHelper.GetIns().GetDescription<LogTypeEnum>(LogTypeEnum.ManualMeasuring));
            // The formula detail edited in the dialog is passed to ONFormulaWrite.
            ONFormulaWrite(FormulaDetailModel);
        }

        void winManualMode_FormulaToChoose(object obj)
        {
            arrLog = new ArrayList();
            arrLog.Add("按下配方选择按钮");
            Log.GetIns().WriteReadmeLog(arrLog, LogType.Log, TypeHelper.GetIns().GetDescription<LogTypeEnum>(LogTypeEnum.ManualMeasuring));
            // Formula selection is passed on through FormulaToChoose with no argument and nothing
            // happens when FormulaToChoose is unset.
            if (FormulaToChoose != null)
            {
                FormulaToChoose(null);
            }
        }

        /// <summary>
        /// Hands measured item values to the manual-mode dialog's FormulaValueWrite on a background
        /// worker thread. It does nothing when no dialog has been opened.
        /// </summary>
        private void ManualMeasuringFlagStateOFF(Dictionary<int, double> dItemValues)
        {
            if (winManualMode != null)
            {
                try
                {
                    RunWorkerCompletedEventHandler rc = null;
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += ((s, a) =>
                        {
                            winManualMode.FormulaValueWrite = dItemValues;
                        });

                        rc =
                            ((s, a) =>
                            {
                                bgw.Dispose();
                            });
                        bgw.RunWorkerCompleted += rc;
                        bgw.RunWorkerAsync();
                    }
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
                }
            }
        }

        /// <summary>
        /// Resets a manual signal after a delay without blocking the caller. The worker thread
        /// sleeps for times milliseconds and then writes false for the same signal to the scale
        /// selected by CommType. For example, times 2000 with MachineUpAndDown drops that signal
        /// two seconds after the callback ran.
        /// </summary>
        private void ManualMeasuringSignalCountdown(int times, ManualMeasuringSignal ManualMeasuringSignal)
        {
            try
            {
                RunWorkerCompletedEventHandler rc = null;
                using (BackgroundWorker bgw = new BackgroundWorker())
                {
                    bgw.DoWork += ((s, a) =>
                    {
                        // The sleep runs on the worker thread, so the UI thread that raised the
                        // write callback stays responsive during the delay.
                        System.Threading.Thread.Sleep(times);
                        if (systemSetting.CommType == 0)
                        {
                            if (fbsScale != null)
                            {
                                fbsScale.ManualMeasuringSignalWrite(false, ManualMeasuringSignal);
                            }
                        }
                        else if (systemSetting.CommType == 1)
                        {
                            if (opcScale != null)
                            {
                                opcScale.ManualMeasuringSignalWrite(false, ManualMeasuringSignal);
                            }
                        }
                    });

                    rc =
                        ((s, a) =>
                        {
                            bgw.Dispose();
                        });
                    bgw.RunWorkerCompleted += rc;
                    bgw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }
        }

        /// <summary>
        /// The barcode scanning timer callbacks are forwarded unchanged to the matching On*
        /// handlers.
        /// </summary>
        private void BarcodeScanning_BucketNOTimerEnd(Dictionary<string, int> dicValue)
        {
            OnBucketNOTimerEnd(dicValue);
        }

        private void BarcodeScanning_ScanBarcodeOKTimerEnd(Dictionary<string, int> dicValue)
        {
            OnScanBarcodeOKTimerEnd(dicValue);
        }

        private void BarcodeScanning_AddBarcodeComplete(int BucketNO, object obj)
        {
            // After a barcode is added, the material stock is reloaded with
            // GetMaterialStock(false). The bucket number and the sender object are not used.
            GetMaterialStock(false);
        }

        private void BarcodeScanning_ScanBarcodeComplete(int BucketNO, object obj)
        {
            try
            {
                // Errors raised while handling a completed scan are logged here so they do not
                // reach the scanning component.
                OnScanBarcodeComplete(BucketNO, obj);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ERROR);
            }

        }
    }
}
