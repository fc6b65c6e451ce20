/*
 * Runs the manual weighing station window: it shows a clock, keeps a work-order schedule list
 * filled from the database, passes panel button presses to a ManualScalePC controller, and sets up
 * the menu and user login. The constructor wires the panel, menu and controller events and binds
 * the panel and state grids to the controller's current work order. Once the window loads, two
 * endless background loops start: one updates the date and time each second, and one reloads the
 * schedule every five seconds. The schedule reload is also triggered by the controller, by
 * B_MainForm and after order switches or ends. After the first render, menu items are shown or
 * hidden by configuration flags before login runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using AutoScale.BLL;
using AutoScale.BLL.Forms;
using AutoScale.Business.StationUI.Manual;

using AutoScale.Forms;
using AutoScale.Forms.frmTemplates;
using AutoScale.Model;
using AutoScale.Model.ManualPC;

using UserAuthorityManagementWinform.BLL;
using UserAuthorityManagementWinform.DAL;
using UserAuthorityManagementWinform.Model;

using Common;

namespace AutoScale
{
    /// <summary>
    /// ManualScalePC01.xaml 的交互逻辑
    /// </summary>
    public partial class ManualScalePC01 : Window
    {
        #region General
        /// <summary>
        /// Authority interface used for the login and logout calls, for menu item lookups by code
        /// and for the callbacks run after an authority check.
        /// </summary>
        B_Interface bu = new B_Interface();
        /// <summary>
        /// Station controller created in the constructor with the "PCManualScale" name; its
        /// CurrentWorkOrder is the data context of the panel and state grids, and its state gates
        /// MWS1_MachineRun.
        /// </summary>
        ManualScalePC M1;
        #endregion
        
        #region 主要方法
        /// <summary>
        /// 初始化控件载入界面事件
        /// </summary>
        public ManualScalePC01()
        {
            InitializeComponent();            
            // Created before its CurrentWorkOrder is bound below, so the grids see the
            // controller's order object from the start.
            M1 = new ManualScalePC("PCManualScale");
            // The controller asks for a schedule reload through this event, using the same path as
            // the timer loop and the order actions.
            M1.RefreshWorkOrderShow += bindWOSchedule;
            // The panel's buttons (ucMS_PC is a type of this assembly, so its events are
            // subscribed here: XAML attributes on them would not be hooked up).
            MWS1.MachineRun += MWS1_MachineRun;
            MWS1.WeighingOk += MWS1_WeighingOk;
            MWS1.ParamSetting += MWS1_ParamSetting;
            MWS1.WorkOrderGiveUp += MWS1_WorkOrderGiveUp;
            MWS1.SwitchWorkOrder += MWS_SwitchWorkOrder;
            MWS1.ForceEndingWorkOrder += MWS_ForceEndingWorkOrder;
            Menu1.AfterMenuClick += Menu1_AfterMenuClick;
            Menu1.ChangeLang += Menu1_ChangeLang;
            Menu1.MenuClickDeleg += MenuClickEvent;
            // Both grids bind to the same CurrentWorkOrder object, so state changes on it appear
            // in the panel and the status area together.
            GridMWS.DataContext = M1.CurrentWorkOrder;
            gState.DataContext = M1.CurrentWorkOrder;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Exceptions thrown while starting the loops or subscribing are shown in a message
            // box; exceptions inside the started tasks do not reach this catch.
            try
            {
                //load時間顯示
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        // The text blocks belong to the UI thread, so the worker task updates them
                        // through the dispatcher and waits for each update before sleeping.
                        GridTime.Dispatcher.Invoke(new Action(
                            delegate
                            {
                                // One DateTime is read so the date and time shown come from the
                                // same instant, e.g. 23:59:59.9 never shows the next day's date
                                // with the old time.
                                DateTime dt = DateTime.Now;
                                EquipDate.Text = dt.ToString("yyyy/MM/dd");
                                EquipTime.Text = dt.ToString("HH:mm:ss");
                            }
                        ));
                        System.Threading.Thread.Sleep(1000);
                    }
                });

                // B_MainForm's static event lets other code request a reload of this window's
                // schedule.
                B_MainForm.RefreshWorkOrder += delegate() { bindWOSchedule(); };
                BindBucketsInfo();

                // The first loop reload comes five seconds after load. bindWOSchedule returns as
                // soon as its worker starts, so the interval stays about five seconds however long
                // the query takes.
                Task.Factory.StartNew(() =>
                {
                    while (true)
                    {
                        System.Threading.Thread.Sleep(5000);
                        bindWOSchedule();
                    }
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Called on window load and from Menu1_AfterMenuClick for the material and bucket refresh;
        /// its try body holds no statements.
        /// </summary>
        private void BindBucketsInfo()
        {
            try
            {
            }
            catch (Exception eee)
            {
                MessageBox.Show(eee.Message);
            }
        }
                   

        /// <summary>
        /// Reloads the schedule list: the database query runs on a BackgroundWorker thread, and the
        /// rows are turned into ScheduleDetail items on the UI thread. Many callers reach it: the
        /// controller event, B_MainForm, the five-second loop, order switching and forced ending.
        /// Each call starts its own worker, so overlapping calls can each replace the list.
        /// </summary>
        private void bindWOSchedule()
        {
            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(
                    delegate(object send, DoWorkEventArgs args)
                    {
                        // The query runs off the UI thread, so a slow database does not freeze the
                        // window.
                        DataTable dt = new AutoScale.BLL.Forms.B_ManualScalePC().GetWOSchedule();
                        // Invoke blocks the worker until the UI thread has built the whole list,
                        // so the worker finishes only after the list is filled or an exception is
                        // raised.
                        GridMWS.Dispatcher.Invoke(new Action(delegate
                        {
                            // A new collection is assigned on each reload instead of clearing the
                            // old one, so the panel receives a fresh list object and items are
                            // then added to it one by one.
                            this.MWS1.ListScheduleDetails = new ObservableCollection<ScheduleDetail>();

                            foreach (DataRow row in dt.Rows)
                            {
                                ScheduleDetail sch = new ScheduleDetail();
                                // Each value goes through ToString, so a DBNull cell becomes an
                                // empty string instead of throwing; only OrderState is parsed.
                                sch.WorkOrderNo = row["WorkOrderNo"].ToString();
                                sch.FormulaNo = row["FormulaNo"].ToString();
                                sch.FormulaName = row["FormulaName"].ToString();
                                sch.Batch = row["Batch"].ToString();
                                // int.Parse throws on an empty or non-numeric OrderState. The
                                // exception is raised inside the dispatcher call on the worker
                                // thread, not inside this method's try, so the MessageBox below
                                // never sees it; the worker's completion logs it.
                                sch.MaterialMeteringState = int.Parse(row["OrderState"].ToString());
                                // Rows are added in the order the query returns them, and that
                                // order is the order the panel shows.
                                this.MWS1.ListScheduleDetails.Add(sch);

                            }

                        }));
                    }
                    );
                // A failed query or row ends the worker with an error, which goes to the error log.
                bw.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                {
                    // Errors are logged and not shown to the operator, so a failed reload leaves
                    // the list as the last completed reload or the partial one left it.
                    if (args.Error != null) Common.Log.GetIns().WriteErrorLog(args.Error);
                };
                // RunWorkerAsync returns at once; the try/catch around it only covers creating and
                // starting the worker.
                bw.RunWorkerAsync();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        #endregion

        #region 菜单事件

        /// <summary>
        /// Handles follow-up codes sent after menu forms close. Only "MaterialAndBucket" has a
        /// case; it runs BindBucketsInfo on GridMWS's dispatcher, so callers on any thread reach
        /// the UI thread.
        /// </summary>
        private void Menu1_AfterMenuClick(string MenuCode)
        {
            switch (MenuCode)
            {
                case "MaterialAndBucket":
                    GridMWS.Dispatcher.Invoke(new Action(
                       delegate
                       {
                           BindBucketsInfo();
                       }
                       ));
                    break;
            }
        }

        private void Menu1_ChangeLang(string MenuCode)
        {
           
        }
        #endregion

        #region 功能方法

        /// <summary>
        /// 查找是否有插单的工单
        /// </summary>
        /// <param name="WO">当前工单号</param>
        /// <returns></returns>
        private bool CheckSwitchWO(string WO,int BucketNo)
        {
            try
            {
                B_WorkOrder B_WorkOrder = new B_WorkOrder();
                if (string.IsNullOrEmpty(WO))
                {
                    // TryFindResource returns null when the key is missing from the loaded
                    // resources, so the built-in Chinese text is the fallback; the same pattern is
                    // used for every prompt below.
                    MessageBox.Show((this.TryFindResource("A246") == null) ? "当前无工单在生产！" : this.TryFindResource("A246").ToString());
                    return false;
                }
                // Candidates are looked up by the current order's bucket number, not by the order
                // number.
                DataTable dt= B_WorkOrder.GetSwitchWorkOrder(BucketNo);
                int id = 0;
                int oldSortId = 0;
                if (dt.Rows.Count>0)
                {
                    // Only row 0 is used when several candidates return. int.Parse throws on an
                    // empty or non-numeric id or SortID, and the rethrow sends that to
                    // MWS_SwitchWorkOrder's message box.
                    id = int.Parse(dt.Rows[0]["id"].ToString());
                    oldSortId = int.Parse(dt.Rows[0]["SortID"].ToString());

                }
                else 
                {
                    MessageBox.Show((this.TryFindResource("A247") == null) ? "无新工单需要插单！" : this.TryFindResource("A247").ToString());
                    return false;
                }
                // The running order number, the candidate's id and its SortID before the switch
                // are passed together; the sort order changes inside B_WorkOrder.
                B_WorkOrder.SwitchWorkOrder(WO, id, oldSortId);
                
                return true;
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region UserControl: MWS_PC

        /// <summary>
        /// Panel handler for order switching: it asks for confirmation, then reloads the schedule
        /// only when CheckSwitchWO reports a switch.
        /// </summary>
        void MWS_SwitchWorkOrder()
        {
            try
            {

                // On Yes the next waiting order is switched in through CheckSwitchWO, then the
                // schedule is reloaded.
                if (MessageBox.Show((this.TryFindResource("A248") == null) ? "确定插单?" : this.TryFindResource("A248").ToString(), "Message", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                // The false cases of CheckSwitchWO have already shown their own message, so no
                // reload or extra message follows them.
                if (CheckSwitchWO(M1.CurrentWorkOrder.WorkOrderNo, M1.CurrentWorkOrder.BucketNo))
                    bindWOSchedule();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Panel handler that ends the running order after confirmation, passing the literal 0 to
        /// EndWorkOrderForManualScale, then reloads the schedule so the ended order's state shows.
        /// </summary>
        void MWS_ForceEndingWorkOrder()
        {
            try
            {

                if (MessageBox.Show((this.TryFindResource("A249") == null) ? "确定结束正在生产的工单?" : this.TryFindResource("A249").ToString(), "Message", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                B_WorkOrder B_WorkOrder = new B_WorkOrder();
                B_WorkOrder.EndWorkOrderForManualScale(0);
                bindWOSchedule();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }



        /// <summary>
        /// 启动称量
        /// </summary>
        void MWS1_MachineRun()
        {
            try
            {
                // When the scale is offline the click is ignored with no message.
                if (!ScaleState.OnLine)
                {
                    return;
                }
                if (M1 != null)
                {
                    // Checking SystemMetering first means a second click during metering does not
                    // call MeteringStart again.
                    if (!M1.CurrentWorkOrder.CurrentState.SystemMetering)
                    {
                        M1.MeteringStart();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 手动触发确认称量完成的指令,进行称量完成触发动作
        /// </summary>
        void MWS1_WeighingOk()
        {
            try
            {
                M1.WeightConform();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        void MWS1_ParamSetting()
        {
            try
            {
                // The settings form gets the same "PCManualScale" name as the controller, and
                // ShowDialog blocks this window until it closes.
                ScaleSetting frm = new ScaleSetting("PCManualScale");
                frm.ShowDialog();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Panel handler for giving up an order. It uses the same A249 prompt as forced ending, but
        /// writes a readme log entry and then ends through the controller's WorkCommandEnd instead
        /// of B_WorkOrder.
        /// </summary>
        void MWS1_WorkOrderGiveUp()
        {
            try
            {

                if (MessageBox.Show((this.TryFindResource("A249") == null) ? "确定结束正在生产的工单?" : this.TryFindResource("A249").ToString(), "Message", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }

                System.Collections.ArrayList eMessage = new System.Collections.ArrayList();
                eMessage.Add("按下工单结束按钮");
                // The entry is written before WorkCommandEnd, so the button press is logged even
                // when ending the order throws.
                Common.Log.GetIns().WriteReadmeLog(eMessage, Common.Log.LogType.E050, M1.StationName);
                M1.WorkCommandEnd();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        
        #endregion

        #region 权限设置

        /// <summary>
        /// WindowForm載入完成後觸發事件 : Form_Render
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowRendered(object sender, EventArgs e)
        {

            // Exceptions here are shown with ToString, which includes the stack trace, not just
            // the message.
            try
            {
                #region UserAuthority Load

                // 註冊權限調用的事件
                // 此兩行特別说明：當權限後傳回來時運行此事件
                bu.SetFormAuthCheckDelegentEvent(new UserAuthorityManagementWinform.DAL.D_Api.DelegEvent(ReadM037Authority));
                bu.SetFormAuthInitDelegentEvent(new UserAuthorityManagementWinform.DAL.D_Api.DelegEvent(ReadM037Authority));
                // Menu items are looked up by code only after MenuLoad has run; each lookup is
                // null-checked, so a code with no item is skipped.
                Menu1.MenuLoad();

                
                MenuItem MI1 = bu.GetMenu("M007");
                if (MI1 != null)
                {
                    // M007 is shown only when FoolProofing is true and M041 only when it is false,
                    // so only one of the two is visible at a time.
                    MI1.Visibility = (Common.Mtd.FoolProofing == false) ? Visibility.Collapsed : Visibility.Visible;
                }

                MenuItem MI2 = bu.GetMenu("M041");
                if (MI2 != null)
                {
                    MI2.Visibility = Common.Mtd.FoolProofing ? Visibility.Collapsed : Visibility.Visible;
                }

                //分料机控制
                if (Common.Mtd.FunctionType == 3 && Common.Mtd.MachineType == 99)
                {
                    MenuItem M1_M046 = bu.GetMenu("M046");
                    if (M1_M046 != null)
                        M1_M046.Visibility = Visibility.Visible;
                    

                    MenuItem M1_M003 = bu.GetMenu("M003");
                    if (M1_M003 != null)
                        M1_M003.Visibility = Visibility.Collapsed;

                    
                    MenuItem M1_M006 = bu.GetMenu("M006");
                    if (M1_M006 != null)
                        M1_M006.Visibility = Visibility.Collapsed;


                    MenuItem M1_M014 = bu.GetMenu("M014");
                    if (M1_M014 != null)
                        M1_M014.Visibility = Visibility.Collapsed;


                    MenuItem M1_M015 = bu.GetMenu("M015");
                    if (M1_M015 != null)
                        M1_M015.Visibility = Visibility.Collapsed;

                  
                    MenuItem M1_M016 = bu.GetMenu("M016");
                    if (M1_M016 != null)
                        M1_M016.Visibility = Visibility.Collapsed;

                    MenuItem M1_M017 = bu.GetMenu("M017");
                    if (M1_M017 != null)
                        M1_M017.Visibility = Visibility.Collapsed;

                    MenuItem M1_M018 = bu.GetMenu("M018");
                    if (M1_M018 != null)
                        M1_M018.Visibility = Visibility.Collapsed;

                    MenuItem M1_M020 = bu.GetMenu("M020");
                    if (M1_M020 != null)
                        M1_M020.Visibility = Visibility.Collapsed;

                }

                // Login runs last, after the callbacks are registered and the visibility changes
                // are made.
                bu.Login();

                #endregion
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }

        /// <summary>
        /// 當使用者Login成功後，會自動帶入此function
        /// </summary>
        /// <param name="p"></param>
        private void ReadM037Authority(string[] p)
        {
            try
            {
                List<AuthModel> listAuth = bu.GetAuthByMenuNo("M037");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 功能表 : 各功能工作區域開關
        /// </summary>
        /// <param name="pMenuNo">功能表編號</param>
        private void MenuClickEvent(string pMenuNo, List<AuthModel> pListAuth) //子視窗開啓
        {
            try
            {
                switch (pMenuNo)
                {
                    case "M001": //基础数据-档案资料
                        break;

                    case "M003":
                        AutoScale.Forms.frm_MaterialAndBucket frm_MaterialAndBucket = new AutoScale.Forms.frm_MaterialAndBucket();
                        frm_MaterialAndBucket.listAuthModel = pListAuth;
                        // When the form raises doDelegCommon, the bucket refresh in
                        // Menu1_AfterMenuClick runs.
                        frm_MaterialAndBucket.doDelegCommon += delegate(string[] p) { Menu1_AfterMenuClick("MaterialAndBucket"); };
                        frm_MaterialAndBucket.ShowDialog();
                        break;
                    case "M004": //配方明细表
                        AutoScale.Forms.frm_Formula frm_MMaster = new AutoScale.Forms.frm_Formula();
                        frm_MMaster.ShowDialog();

                        break;

                    case "M005": //關閉程式app.exe
                        // Closing the application's main window, which may not be this window,
                        // ends the program under the default shutdown mode.
                        System.Windows.Application.Current.MainWindow.Close();
                        break;

                    case "M006":
                        break;

                    case "M007":
                        AutoScale.Forms.frm_MaterialBarcode frm_MaterialBarcode = new AutoScale.Forms.frm_MaterialBarcode();
                        frm_MaterialBarcode.ShowDialog();
                        break;

                    case "M008":

                        AutoScale.Forms.frm_BucketStockAdjust frm_BucketStockAdjust = new AutoScale.Forms.frm_BucketStockAdjust();
                        frm_BucketStockAdjust.doDelegCommon += delegate(string[] p) { Menu1_AfterMenuClick("BucketStock"); };
                        frm_BucketStockAdjust.ShowDialog();

                        break;

                    case "M009":

                        break;
                    case "M010": //工单
                        AutoScale.Forms.frm_WorkOrder frm_WorkOrder = new AutoScale.Forms.frm_WorkOrder();
                        frm_WorkOrder.ShowDialog();
                        break;
                    case "M011": //完工
                        AutoScale.Forms.frm_FinishWorkOrder frm_FinishWorkOrder = new AutoScale.Forms.frm_FinishWorkOrder();
                        frm_FinishWorkOrder.ShowDialog();
                        break;

                    case "M012":

                        break;

                    case "M013":
                        AutoScale.Forms.frm_Rpt_WeighingRecord frm_Rpt_WeighingRecord = new Forms.frm_Rpt_WeighingRecord();
                        frm_Rpt_WeighingRecord.ShowDialog();
                        break;

                    case "M014":
                        AutoScale.Forms.frm_WeighingBarcode frm_WeighingBarcode = new Forms.frm_WeighingBarcode();
                        frm_WeighingBarcode.ShowDialog();
                        break;

                    case "M015":
                        AutoScale.Forms.frm_Rpt_ErrorLog frm_Rpt_ErrorLog = new AutoScale.Forms.frm_Rpt_ErrorLog();
                        frm_Rpt_ErrorLog.ShowDialog();
                        break;

                    case "M016":
                        AutoScale.Forms.frm_Rpt_BucketStockAdjust frm_Rpt_BucketStockAdjust = new AutoScale.Forms.frm_Rpt_BucketStockAdjust();
                        frm_Rpt_BucketStockAdjust.ShowDialog();
                        break;

                    case "M017":
                        AutoScale.Forms.frm_Rpt_WorkOrderCostAnalysis frm_Rpt_WorkOrderCostAnalysis = new AutoScale.Forms.frm_Rpt_WorkOrderCostAnalysis();
                        frm_Rpt_WorkOrderCostAnalysis.ShowDialog();
                        break;

                    case "M018":
                        AutoScale.Forms.frm_Rpt_BucketStockInRecord frm_Rpt_BucketStockInRecord = new AutoScale.Forms.frm_Rpt_BucketStockInRecord();
                        frm_Rpt_BucketStockInRecord.ShowDialog();
                        break;
                    case "M019":

                        break;
                    case "M020"://手动称量跟踪
                        AutoScale.Forms.frm_Rpt_ManualWeighingInquiry manual = new AutoScale.Forms.frm_Rpt_ManualWeighingInquiry();
                        manual.ShowDialog();
                        break;
                    case "M021": //关于我们

                        break;

                    case "M022": //用戶自行更改密碼
                        UserAuthorityManagementWinform.FormsStyle2.frm_UserChangePassword frm_UserChangePassword = new UserAuthorityManagementWinform.FormsStyle2.frm_UserChangePassword();
                        frm_UserChangePassword.ShowDialog();
                        break;

                    case "M023":

                        break;



                    case "M024": //简体中文
                        // Each language case sets the shared Language value and tells the menu
                        // control to switch, with the culture names zh-CN, zh-TW, en-US, id-ID,
                        // vi-VN and th-TH.
                        UserAuthorityManagementWinform.Common.Mtd.Language = "zh-CN";
                        this.Menu1._changeLanguage("zh-CN");
                        break;

                    case "M025": //繁体中文
                        UserAuthorityManagementWinform.Common.Mtd.Language = "zh-TW";
                        this.Menu1._changeLanguage("zh-TW");
                        break;

                    case "M026": //英文
                        UserAuthorityManagementWinform.Common.Mtd.Language = "en-US";
                        this.Menu1._changeLanguage("en-US");
                        break;

                    case "M027": //印尼
                        UserAuthorityManagementWinform.Common.Mtd.Language = "id-ID";
                        this.Menu1._changeLanguage("id-ID");
                        break;

                    case "M028": //越文
                        UserAuthorityManagementWinform.Common.Mtd.Language = "vi-VN";
                        this.Menu1._changeLanguage("vi-VN");
                        break;
                    case "M053": //泰文
                        UserAuthorityManagementWinform.Common.Mtd.Language = "th-TH";
                        this.Menu1._changeLanguage("th-TH");
                        break;

                    case "M029": //SystemConfig.cs 系統參數設定

                        // CommType 0 opens the config form here; CommType 1 sends the
                        // "SystemConfig" code to Menu1_AfterMenuClick; any other value does
                        // nothing.
                        if (AutoScale.Common.Mtd.CommType == 0)
                        {
                            AutoScale.Forms.frm_SystemConfig frm_SystemConfig = new AutoScale.Forms.frm_SystemConfig();
                            frm_SystemConfig.ShowDialog();
                        }
                        else if (AutoScale.Common.Mtd.CommType == 1)
                        {
                           this.Menu1_AfterMenuClick("SystemConfig");
                        }
                        break;

                    case "M030": //工廠參數設定
                        if (AutoScale.Common.Mtd.CommType == 0)
                        {
                            AutoScale.Forms.frm_FactoryConfig frm_FactoryConfig = new AutoScale.Forms.frm_FactoryConfig();
                            // The factory form's ModifyFactoryConfig event sends the
                            // "FactoryParaConf" code to Menu1_AfterMenuClick; CommType 1 sends the
                            // same code without opening the form.
                            frm_FactoryConfig.ModifyFactoryConfig += delegate() { Menu1_AfterMenuClick("FactoryParaConf"); };
                            frm_FactoryConfig.ShowDialog();
                        }
                        else if (AutoScale.Common.Mtd.CommType == 1)
                        {
                            this.Menu1_AfterMenuClick("FactoryParaConf");
                        }
                        break;

                    case "M031": //強制登出
                        // M031 logs the user out and M032 runs the same login as WindowRendered.
                        bu.Logout();
                        break;

                    case "M032": //使用者登入
                        bu.Login();
                        break;

                    case "M033":

                        break;

                    case "M034": //群組 ShowDialog
                        UserAuthorityManagementWinform.FormsStyle2.frm_UserGroup frm_UserGroup = new UserAuthorityManagementWinform.FormsStyle2.frm_UserGroup();
                        frm_UserGroup.ShowDialog();
                        break;

                    case "M035":  //權限細項
                        UserAuthorityManagementWinform.FormsStyle2.frm_GroupAuthUserWinform frm_GroupAuthUserWinform = new UserAuthorityManagementWinform.FormsStyle2.frm_GroupAuthUserWinform();
                        frm_GroupAuthUserWinform.ShowDialog();
                        break;

                    case "M036":

                        break;

                    case "M037":

                        break;

                    case "M038": //User轉換 ShowDialog
                        UserAuthorityManagementWinform.FormsStyle2.frm_User frm_User = new UserAuthorityManagementWinform.FormsStyle2.frm_User();
                        frm_User.ShowDialog();
                        break;

                    case "M039": //user&group ShowDialog
                        UserAuthorityManagementWinform.FormsStyle2.frm_UserGroupMapping frm_UserGroupMapping = new UserAuthorityManagementWinform.FormsStyle2.frm_UserGroupMapping();
                        frm_UserGroupMapping.ShowDialog();
                        break;
                    case "M040": //配料批次
                        AutoScale.Forms.frm_Rpt_BatchReport frm_Rpt_BatchReport = new AutoScale.Forms.frm_Rpt_BatchReport();
                        frm_Rpt_BatchReport.ShowDialog();
                        break;
                    case "M041": //罐仓投料
                        AutoScale.Forms.frm_TankStorageAdd frm_TankStorageAdd = new AutoScale.Forms.frm_TankStorageAdd();
                        // Like the bucket stock adjust form above, this form sends "BucketStock"
                        // to Menu1_AfterMenuClick when it raises doDelegCommon.
                        frm_TankStorageAdd.doDelegCommon += delegate(string[] p) { Menu1_AfterMenuClick("BucketStock"); };
                        frm_TankStorageAdd.ShowDialog();
                        break;
                    case "M042": //参数设定
                        UserAuthorityManagementWinform.FormsStyle2.frm_Init frm_Init = new UserAuthorityManagementWinform.FormsStyle2.frm_Init();
                        frm_Init.ShowDialog();
                        break;
                    case "M043":
                        AutoScale.Forms.frm_FormulaGroup frm_FormulaGroup = new AutoScale.Forms.frm_FormulaGroup();
                        frm_FormulaGroup.ShowDialog();
                        break;
                    case "M044":
                        AutoScale.Forms.frm_MFG_InterfaceLog frm_MFG_InterfaceLog = new AutoScale.Forms.frm_MFG_InterfaceLog();
                        frm_MFG_InterfaceLog.ShowDialog();
                        break;
                    case "M045":
                        // The backup form takes the language from Common.Mtd.Language, the value the
                        // language menu items set.
                        DataBackupRestore.PCDataBackRestore frm_DBBackup = new DataBackupRestore.PCDataBackRestore(Common.Mtd.Language);
                        frm_DBBackup.ShowDialog();
                        break;
                    case "M046":
                        AutoScale.Forms.frm_Material frm_Material = new AutoScale.Forms.frm_Material();
                        frm_Material.ShowDialog();
                        break;
                    case "M047":
                        AutoScale.Forms.ReportsForms.frm_Rpt_DataAnalyse frm_Rpt_DataAnalyse = new AutoScale.Forms.ReportsForms.frm_Rpt_DataAnalyse();
                        frm_Rpt_DataAnalyse.ShowDialog();
                        break;

                }
            }
            catch (Exception ee)
            {
                // Errors from any opened form or action are shown with their full ToString text.
                MessageBox.Show(ee.ToString());
            }
        }

        #endregion

    }
}
