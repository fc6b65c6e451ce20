/*
 * A manual-mode window whose buttons only raise events carrying the sender; the owner listens and
 * does the actual work, such as writing to the PLC. It binds the formula panel to the shared
 * MachineParametersNotify and the weight text to the real-time scale value. The owner can call
 * FormulaValueWrite and the two button-state methods from any thread, because each one queues its
 * UI change with Dispatcher.BeginInvoke. The save event passes whatever FormulaDetail the
 * parameters object holds at the moment of the click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CustomScale.Business.CustomModel;
using CustomScale.Business.PropertyUI;

namespace CustomScale.Business.SystemConfig
{
    /// <summary>
    /// 手动模式：选配方、保存参数（写入配方）、开始与停止计量、机台升降、链运机运转；按钮只发出事件，由调用者写入 PLC
    /// </summary>
    public partial class ManualMode : Window
    {
        public delegate void ManualModeEventArgs(object obj);

        public delegate void ParameterSaveEventArgs(FormulaDetailModel FormulaDetailModel, object obj);

        public event ManualModeEventArgs FormulaToChoose;
        public event ParameterSaveEventArgs ParameterSave;
        public event ManualModeEventArgs MeasurementStart;
        public event ManualModeEventArgs StopWeighing;
        public event ManualModeEventArgs PlatformUpDown;
        public event ManualModeEventArgs ConveyorJog;

        private MachineParametersNotify machineParameters;

        public ManualMode(MachineParametersNotify MachineParametersNotify, MeasuringRealValueNotify MeasuringRealValue)
        {
            InitializeComponent();
            // The field keeps the same object that spFormula is bound to, so the save button sends
            // its current FormulaDetail.
            machineParameters = MachineParametersNotify;
            spFormula.DataContext = MachineParametersNotify;
            txtScaleValue.DataContext = MeasuringRealValue;
        }

        /// <summary>
        /// 计量完成读回的重量（可在工作线程设置）
        /// </summary>
        public Dictionary<int, double> FormulaValueWrite
        {
            set
            {
                // For example, {1: 12.5, 3: 3.2} shows the prefix followed by "1: 12.5  3: 3.2".
                // BeginInvoke returns at once, so the text changes later on the UI thread.
                Dispatcher.BeginInvoke(new Action(() => txtFormulaValue.Text = "计量重量 " + string.Join("  ", value.Select(n => n.Key + ": " + n.Value))));
            }
        }

        /// <summary>
        /// 配方写入中（true）时不能再保存参数
        /// </summary>
        public void FormulaWriteButtonState(bool value)
        {
            // Inverted: true disables saving and false enables it again.
            Dispatcher.BeginInvoke(new Action(() => btnParameterSave.IsEnabled = !value));
        }

        /// <summary>
        /// 计量中（true）时只能停止计量
        /// </summary>
        public void WeighingButtonState(bool value)
        {
            // The two buttons are always set opposite: true leaves only stop enabled, false leaves
            // only start enabled.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                btnMeasurementStart.IsEnabled = !value;
                btnStopWeighing.IsEnabled = value;
            }));
        }

        private void btnFormulaToChoose_Click(object sender, RoutedEventArgs e)
        {
            // Each click handler checks for a subscriber, so with none attached the button does
            // nothing.
            if (FormulaToChoose != null)
                FormulaToChoose(sender);
        }

        private void btnParameterSave_Click(object sender, RoutedEventArgs e)
        {
            // Passes null when no FormulaDetail has been set on the parameters object.
            if (ParameterSave != null)
                ParameterSave(machineParameters.FormulaDetail, sender);
        }

        private void btnMeasurementStart_Click(object sender, RoutedEventArgs e)
        {
            if (MeasurementStart != null)
                MeasurementStart(sender);
        }

        private void btnStopWeighing_Click(object sender, RoutedEventArgs e)
        {
            if (StopWeighing != null)
                StopWeighing(sender);
        }

        private void btnPlatformUpDown_Click(object sender, RoutedEventArgs e)
        {
            if (PlatformUpDown != null)
                PlatformUpDown(sender);
        }

        private void btnConveyorJog_Click(object sender, RoutedEventArgs e)
        {
            if (ConveyorJog != null)
                ConveyorJog(sender);
        }
    }
}
