/*
 * A WPF user control for a manual weighing screen on a PC. It holds caption texts, recipe and
 * batch values, a live weight and a schedule list as dependency properties. The constructor binds
 * each property to a named element of its XAML. Data goes one way: the host sets the properties
 * and the bindings show them in TextBlocks, button contents and the grid. Control comes back only
 * as plain Action events raised by the private click handlers, and the control itself makes no
 * weighing decisions.
 */
using AutoScale.Business.StationUI.Manual;
using AutoScale.Model.ManualPC;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AutoScale.UserControls
{
    /// <summary>
    /// PC手工称量界面
    /// </summary>
    public partial class ucMS_PC : UserControl
    {
        /// <summary>
        /// InitializeComponent has to run first because it creates the named elements such as
        /// tbMaterialNo; calling SetBinding on them before that would dereference null fields.
        /// </summary>
        public ucMS_PC()
        {
            InitializeComponent();

            // Source = this makes every binding read this control's own properties and not the
            // DataContext, so a DataContext set by a host does not change what these elements
            // show.
            tbMaterialNoLable.SetBinding(TextBlock.TextProperty, new Binding("MaterialNoLable") { Source = this });
            tbMaterialNameLable.SetBinding(TextBlock.TextProperty, new Binding("MaterialNameLable") { Source = this });
            tbSetWeightLable.SetBinding(TextBlock.TextProperty, new Binding("SetWeightLable") { Source = this });
            tbToleranceLable.SetBinding(TextBlock.TextProperty, new Binding("ToleranceLable") { Source = this });
            tbOverproofUpLable.SetBinding(TextBlock.TextProperty, new Binding("OverproofUpLable") { Source = this });
            tbOverproofDownLable.SetBinding(TextBlock.TextProperty, new Binding("OverproofDownLable") { Source = this });
            tbBatchBarcodeLable.SetBinding(TextBlock.TextProperty, new Binding("BatchBarcodeLable") { Source = this });
            tbBatchWeightLable.SetBinding(TextBlock.TextProperty, new Binding("BatchWeightLable") { Source = this });
            tbRealWeightLable.SetBinding(TextBlock.TextProperty, new Binding("RealWeightLable") { Source = this });
            // The binding path must match the name passed to DependencyProperty.Register
            // ("btnWeighingOkLable"), not the field name btnWeighingOkContentProperty, or the
            // button stays empty without an error.
            btnWeighingOk.SetBinding(ContentControl.ContentProperty, new Binding("btnWeighingOkLable") { Source = this });
            btnSetting.SetBinding(ContentControl.ContentProperty, new Binding("btnSettingLable") { Source = this });

            // Decimal values bound to TextBlock.Text are turned into strings by the binding with
            // default formatting, and a decimal keeps its scale, so a SetWeight of 12.50m shows as
            // "12.50" while 12.5m shows as "12.5".
            tbMaterialNo.SetBinding(TextBlock.TextProperty, new Binding("MaterialNo") { Source = this });
            tbMaterialName.SetBinding(TextBlock.TextProperty, new Binding("MaterialName") { Source = this });
            tbSetWeight.SetBinding(TextBlock.TextProperty, new Binding("SetWeight") { Source = this });
            tbTolerance.SetBinding(TextBlock.TextProperty, new Binding("Tolerance") { Source = this });
            tbOverproofUp.SetBinding(TextBlock.TextProperty, new Binding("OverproofUp") { Source = this });
            tbOverproofDown.SetBinding(TextBlock.TextProperty, new Binding("OverproofDown") { Source = this });
            tbBatchBarcode.SetBinding(TextBlock.TextProperty, new Binding("BatchBarcode") { Source = this });
            tbBatchWeight.SetBinding(TextBlock.TextProperty, new Binding("BatchWeight") { Source = this });
            tbRealWeight.SetBinding(TextBlock.TextProperty, new Binding("RealWeight") { Source = this });
            // Because ObservableCollection raises change notifications, items added to or removed
            // from the assigned collection also appear in the grid without assigning a new one.
            dgSchedule.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ListScheduleDetails") { Source = this });
        }

        #region 前台呈现显示的字段定义



        #region 依赖属性定义

        /// <summary>
        /// The Chinese captions are the default values in PropertyMetadata. A host overrides one by
        /// setting the matching property, and the value then applies only to that instance.
        /// </summary>
        public static readonly DependencyProperty MaterialNoLableProperty = DependencyProperty.Register("MaterialNoLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("配方编号"));
        public static readonly DependencyProperty MaterialNameLableProperty = DependencyProperty.Register("MaterialNameLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("配方名称"));
        public static readonly DependencyProperty SetWeightLableProperty = DependencyProperty.Register("SetWeightLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("配方重量(kg)"));
        public static readonly DependencyProperty ToleranceLableProperty = DependencyProperty.Register("ToleranceLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("允差(kg)"));
        public static readonly DependencyProperty OverproofUpLableProperty = DependencyProperty.Register("OverproofUpLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("重量上限(kg)"));
        public static readonly DependencyProperty OverproofDownLableProperty = DependencyProperty.Register("OverproofDownLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("重量下限(kg)"));
        public static readonly DependencyProperty BatchBarcodeLableProperty = DependencyProperty.Register("BatchBarcodeLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("批次条码"));
        public static readonly DependencyProperty BatchWeightLableProperty = DependencyProperty.Register("BatchWeightLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("批次重量(kg)"));
        public static readonly DependencyProperty RealWeightLableProperty = DependencyProperty.Register("RealWeightLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("即时重量(kg)"));
        /// <summary>
        /// The field name and the registered name differ here, so renaming the property means
        /// changing the Register string, the wrapper at btnWeighingOkLable and the binding path in
        /// the constructor together.
        /// </summary>
        public static readonly DependencyProperty btnWeighingOkContentProperty = DependencyProperty.Register("btnWeighingOkLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("重量确认"));
        public static readonly DependencyProperty btnSettingContentProperty = DependencyProperty.Register("btnSettingLable", typeof(string), typeof(ucMS_PC), new PropertyMetadata("参数设置"));

        public string MaterialNoLable
        {
            // The wrapper only forwards to GetValue and SetValue; bindings and XAML set the value
            // through the dependency property directly, so extra logic put in a setter would not
            // run for those updates.
            get { return (string)GetValue(MaterialNoLableProperty); }
            set { SetValue(MaterialNoLableProperty, value); }
        }

        public string MaterialNameLable
        {
            get { return (string)GetValue(MaterialNameLableProperty); }
            set { SetValue(MaterialNameLableProperty, value); }
        }

        public string SetWeightLable
        {
            get { return (string)GetValue(SetWeightLableProperty); }
            set { SetValue(SetWeightLableProperty, value); }
        }
        public string ToleranceLable
        {
            get { return (string)GetValue(ToleranceLableProperty); }
            set { SetValue(ToleranceLableProperty, value); }
        }
        public string OverproofUpLable
        {
            get { return (string)GetValue(OverproofUpLableProperty); }
            set { SetValue(OverproofUpLableProperty, value); }
        }
        public string OverproofDownLable
        {
            get { return (string)GetValue(OverproofDownLableProperty); }
            set { SetValue(OverproofDownLableProperty, value); }
        }
        public string BatchBarcodeLable
        {
            get { return (string)GetValue(BatchBarcodeLableProperty); }
            set { SetValue(BatchBarcodeLableProperty, value); }
        }
        public string BatchWeightLable
        {
            get { return (string)GetValue(BatchWeightLableProperty); }
            set { SetValue(BatchWeightLableProperty, value); }
        }
        public string RealWeightLable
        {
            get { return (string)GetValue(RealWeightLableProperty); }
            set { SetValue(RealWeightLableProperty, value); }
        }

        public string btnWeighingOkLable
        {
            get { return (string)GetValue(btnWeighingOkContentProperty); }
            set { SetValue(btnWeighingOkContentProperty, value); }
        }
        public string btnSettingLable
        {
            get { return (string)GetValue(btnSettingContentProperty); }
            set { SetValue(btnSettingContentProperty, value); }
        }

        #region 参数显示部分

        /// <summary>
        /// MaterialNo
        /// </summary>
        public static readonly DependencyProperty MaterialNoProperty = DependencyProperty.Register("MaterialNo", typeof(string), typeof(ucMS_PC));
        /// <summary>
        /// Registered without metadata, a string property defaults to null, so its TextBlock stays
        /// empty until the host sets it.
        /// </summary>
        public static readonly DependencyProperty MaterialNameProperty = DependencyProperty.Register("MaterialName", typeof(string), typeof(ucMS_PC));
        /// <summary>
        /// A decimal registered without metadata defaults to 0, so SetWeight, Tolerance and the
        /// limits show "0" before any recipe is loaded.
        /// </summary>
        public static readonly DependencyProperty SetWeightProperty = DependencyProperty.Register("SetWeight", typeof(decimal), typeof(ucMS_PC));
        public static readonly DependencyProperty ToleranceProperty = DependencyProperty.Register("Tolerance", typeof(decimal), typeof(ucMS_PC));
        public static readonly DependencyProperty OverproofUpProperty = DependencyProperty.Register("OverproofUp", typeof(decimal), typeof(ucMS_PC));
        public static readonly DependencyProperty OverproofDownProperty = DependencyProperty.Register("OverproofDown", typeof(decimal), typeof(ucMS_PC));

        public string MaterialNo
        {
            get { return (string)GetValue(MaterialNoProperty); }
            set { SetValue(MaterialNoProperty, value); }
        }

        public string MaterialName
        {
            get { return (string)GetValue(MaterialNameProperty); }
            set { SetValue(MaterialNameProperty, value); }
        }

        public decimal SetWeight
        {
            // GetValue returns object and the cast unboxes it. SetValue checks the type, so
            // passing a non-decimal such as an int straight to SetValue(SetWeightProperty, …)
            // throws, while the wrapper lets C# convert it first.
            get { return (decimal)GetValue(SetWeightProperty); }
            set { SetValue(SetWeightProperty, value); }
        }

        public decimal Tolerance
        {
            get { return (decimal)GetValue(ToleranceProperty); }
            set { SetValue(ToleranceProperty, value); }
        }

        /// <summary>
        /// OverproofUp and OverproofDown are only displayed; nothing in this control compares
        /// RealWeight or BatchWeight against them.
        /// </summary>
        public decimal OverproofUp
        {
            get { return (decimal)GetValue(OverproofUpProperty); }
            set { SetValue(OverproofUpProperty, value); }
        }
        public decimal OverproofDown
        {
            get { return (decimal)GetValue(OverproofDownProperty); }
            set { SetValue(OverproofDownProperty, value); }
        }


        public static readonly DependencyProperty BatchBarcodeProperty = DependencyProperty.Register("BatchBarcode", typeof(string), typeof(ucMS_PC));
        public static readonly DependencyProperty BatchWeightProperty = DependencyProperty.Register("BatchWeight", typeof(decimal), typeof(ucMS_PC));
        /// <summary>
        /// A DependencyObject can only be changed on the thread that created it. A host that reads
        /// the scale on a background thread must marshal RealWeight updates through the Dispatcher,
        /// or SetValue throws InvalidOperationException.
        /// </summary>
        public static readonly DependencyProperty RealWeightProperty = DependencyProperty.Register("RealWeight", typeof(decimal), typeof(ucMS_PC));

        public string BatchBarcode
        {
            get { return (string)GetValue(BatchBarcodeProperty); }
            set { SetValue(BatchBarcodeProperty, value); }
        }

        public decimal BatchWeight
        {
            get { return (decimal)GetValue(BatchWeightProperty); }
            set { SetValue(BatchWeightProperty, value); }
        }

        public decimal RealWeight
        {
            get { return (decimal)GetValue(RealWeightProperty); }
            set { SetValue(RealWeightProperty, value); }
        }



        #endregion

        /// <summary>
        /// 工单排程；换一个新集合即刷新列表
        /// </summary>
        public static readonly DependencyProperty ListScheduleDetailsProperty = DependencyProperty.Register("ListScheduleDetails", typeof(ObservableCollection<ScheduleDetail>), typeof(ucMS_PC));

        /// <summary>
        /// Assigning null leaves the grid with no ItemsSource, so it shows no rows.
        /// </summary>
        public ObservableCollection<ScheduleDetail> ListScheduleDetails
        {
            get { return (ObservableCollection<ScheduleDetail>)GetValue(ListScheduleDetailsProperty); }
            set { SetValue(ListScheduleDetailsProperty, value); }
        }

        #endregion

        #endregion

        #region 页面操作事件

        /// <summary>
        /// The events are plain Action delegates with no sender or arguments, so a subscriber that
        /// handles several instances of this control cannot tell which one raised it.
        /// </summary>
        public event Action WeighingOk;
        private void btnWeighingOk_Click(object sender, RoutedEventArgs e)
        {
            // The null check means a click with no subscriber does nothing. An exception thrown by
            // a subscriber propagates out of this Click handler into WPF's routed event handling.
            if (WeighingOk != null)
                WeighingOk();
        }

        /// <summary>
        /// Raised when the parameter settings button is clicked; the control opens nothing itself
        /// and leaves any settings dialog to the subscriber.
        /// </summary>
        public event Action ParamSetting;
        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            if (ParamSetting != null)
                ParamSetting();
        }

        /// <summary>
        /// 启动称量、工单结束、插单、强制结束工单，各由一个按钮触发
        /// </summary>
        public event Action MachineRun;
        /// <summary>
        /// Like the other handlers, this one only forwards the click, so whether a run may start
        /// right now has to be checked by the subscriber.
        /// </summary>
        private void btnMachineRun_Click(object sender, RoutedEventArgs e)
        {
            if (MachineRun != null)
                MachineRun();
        }

        public event Action WorkOrderGiveUp;
        /// <summary>
        /// Raises WorkOrderGiveUp without asking for confirmation; any prompt must come from the
        /// subscriber.
        /// </summary>
        private void btnWorkOrderGiveUp_Click(object sender, RoutedEventArgs e)
        {
            if (WorkOrderGiveUp != null)
                WorkOrderGiveUp();
        }

        public event Action SwitchWorkOrder;
        /// <summary>
        /// Raises SwitchWorkOrder with no payload; the subscriber has to know which work order to
        /// switch to, for example from ListScheduleDetails.
        /// </summary>
        private void btnSwitchWorkOrder_Click(object sender, RoutedEventArgs e)
        {
            if (SwitchWorkOrder != null)
                SwitchWorkOrder();
        }

        public event Action ForceEndingWorkOrder;
        /// <summary>
        /// Raises ForceEndingWorkOrder directly on the click, with no state check in this control.
        /// </summary>
        private void btnForceEndingWorkOrder_Click(object sender, RoutedEventArgs e)
        {
            if (ForceEndingWorkOrder != null)
                ForceEndingWorkOrder();
        }

        #endregion

    }
}
