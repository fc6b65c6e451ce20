/*
 * Builds the WPF main menu inside mRoot through the authority library's B_Interface, then
 * translates it, shows the program version and the logged-in user, and sends menu clicks on. On
 * load, the menu is generated and translated. RefreshLoginUserAndMenus is then run once and
 * registered as the library's auth check and init callback, so later login changes redraw the user
 * label and the M007/M041 visibility. Clicks arrive either as command arrays in
 * MenuClickDelegEvent, which opens forms by type name or runs built-in commands, or as menu codes
 * forwarded to MenuClickDeleg. Switching language merges a resource dictionary, raises ChangeLang
 * and translates the menu again. AfterMenuClick hands string codes to the host so it can refresh
 * or open its own views.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AutoScale.Forms;
using AutoScale.Forms.Classes;


namespace AutoScale.UserControls
{
    /// <summary>
    /// ucMenu2.xaml 的互動邏輯
    /// </summary>
    public partial class ucMenu2 : UserControl
    {
        /// <summary>
        /// Signature of MenuClickDeleg. MenuClickDelegEvent3 raises it with the clicked menu code
        /// and the authority list it received for that item.
        /// </summary>
        public delegate void MenuClickDelegType(string MenuNo, List<UserAuthorityManagementWinform.Model.AuthModel> ListAuth);
        public event MenuClickDelegType MenuClickDeleg;

        /// <summary>
        /// 切換語言委外事件
        /// </summary>
        public event ParamEventArgs ChangeLang;

        /// <summary>
        /// 功能選項點擊委外事件
        /// </summary>
        public event ParamEventArgs AfterMenuClick;

        /// <summary>
        /// Despite its name, this is a delegate type. The string is a code the host interprets,
        /// such as "SystemConfig", "FactoryParaConf" or "BucketStock"; ChangeLang passes an empty
        /// string.
        /// </summary>
        public delegate void ParamEventArgs(string MenuCode);

        public ucMenu2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the host run the load sequence on demand. Sender and args are passed as null, which
        /// UserControl_Loaded never reads.
        /// </summary>
        public void MenuLoad()
        {
            this.UserControl_Loaded(null, null);
        }

        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Must run first: the translation and the GetMenu lookups below work on the items this
            // call puts into mRoot.
            this.GenerateMenu();

            UserAuthorityManagementWinform.BLL.B_Interface bll_Interface = new UserAuthorityManagementWinform.BLL.B_Interface();
            bll_Interface.MenuSetLanguage(ref mRoot);

            // 版本資訊
            this.AppVer.Text = string.Format("v:{0}[{1}]",
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                System.IO.File.GetLastWriteTime(this.GetType().Assembly.Location).ToString("yyyyMMdd"));


            // Called once now with a null argument, which the method ignores, so the label is
            // filled right away. The two registrations after it make the library call the same
            // method later on auth checks and on init.
            RefreshLoginUserAndMenus(null);
            bll_Interface.SetFormAuthCheckDelegentEvent(RefreshLoginUserAndMenus);
            bll_Interface.SetFormAuthInitDelegentEvent(RefreshLoginUserAndMenus);

            // 呆瓜防呆
            System.Windows.Controls.MenuItem aMenuItem = bll_Interface.GetMenu("M007"); // 料號條碼
            // When the menu has no M007 item, its visibility is left alone; the same holds for
            // M041 below.
            if (aMenuItem != null)
            {
                // M007 and M041 toggle in opposite directions. M007 is visible only when
                // FoolProofing is on, and M041 only when it is off. RefreshLoginUserAndMenus
                // repeats this, so both places must change together.
                aMenuItem.Visibility = !Common.Mtd.FoolProofing ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
            // 呆瓜防呆
            System.Windows.Controls.MenuItem aMenuItem_041 = bll_Interface.GetMenu("M041"); // 貯槽建置
            if (aMenuItem_041 != null)
            {
                // Example: with FoolProofing true, M007 is Visible and M041 is Collapsed; with it
                // false, the reverse.
                aMenuItem_041.Visibility = Common.Mtd.FoolProofing ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// The string[] parameter is unused; it exists so the method fits the library's callback
        /// signature. It rebuilds the user label and reapplies the M007/M041 rule each time it
        /// runs.
        /// </summary>
        private void RefreshLoginUserAndMenus(string[] p)
        {
            // The "LoginUser" resource is looked up again on every refresh, so after
            // _changeLanguage merges a new dictionary the label takes the new text. If the
            // resource is missing, the literal fallback is used.
            string userString = Application.Current.TryFindResource("LoginUser") != null ? Application.Current.TryFindResource("LoginUser").ToString() : "当前用户";

            // 當前用戶：XXXXXXXXXX
            this.LoginUser.Text = UserAuthorityManagementWinform.Common.Mtd.UserNickName == "" ? userString : userString + UserAuthorityManagementWinform.Common.Mtd.UserNickName;

            UserAuthorityManagementWinform.BLL.B_Interface bll_Interface = new UserAuthorityManagementWinform.BLL.B_Interface();
            System.Windows.Controls.MenuItem aMenuItem = bll_Interface.GetMenu("M007"); // 料號條碼
            if (aMenuItem != null)
            {
                aMenuItem.Visibility = !Common.Mtd.FoolProofing ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
            // 呆瓜防呆
            System.Windows.Controls.MenuItem aMenuItem_041 = bll_Interface.GetMenu("M041"); // 貯槽建置
            if (aMenuItem_041 != null)
            {
                aMenuItem_041.Visibility = Common.Mtd.FoolProofing ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
        }

        public void GenerateMenu()
        {
            // Any exception from building the menu is shown in a message box and swallowed, so
            // UserControl_Loaded still goes on to translate and refresh whatever mRoot holds.
            try
            {
                // Common.Mtd.Language reads and writes the authority library's Language, so this
                // copy keeps the value; the items are generated in the current language.
                UserAuthorityManagementWinform.Common.Mtd.Language = Common.Mtd.Language;

                UserAuthorityManagementWinform.BLL.B_Interface bll_Interface = new UserAuthorityManagementWinform.BLL.B_Interface();
                // A menu click reaches MenuClickDelegEvent (the item's command array) or, for items
                // whose command is their menu code, MenuClickDelegEvent3 (forwarded to
                // MenuClickDeleg); each item goes through one of them. MenuClickDelegEvent2 is not
                // registered.
                bll_Interface.SetMenuClickDelegentEvent(MenuClickDelegEvent);
                bll_Interface.SetMenuClickDelegentEvent(MenuClickDelegEvent3);
                // mRoot is passed by ref so the library can fill this control's menu root;
                // SetAuthorityWPFMenu is called only after that.
                bll_Interface.GenerateMenu(ref this.mRoot);

                bll_Interface.SetAuthorityWPFMenu();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Switches the UI language. It stores pLan, merges the matching resource file, notifies
        /// the host, translates the menu again and refreshes the user label, in that order.
        /// </summary>
        public void _changeLanguage(string pLan)
        {
            Common.Mtd.Language = pLan;

            //先把自己的资源字典文件指定到资源字典(ResourceDictionary)里
            string path = string.Format("Resources/Resources.{0}.xaml", pLan);
            // Each call adds one more dictionary and removes none. WPF searches merged
            // dictionaries from last to first, so keys in the newest language file win over
            // earlier ones.
            Application.Current.Resources.MergedDictionaries.Add(
                new ResourceDictionary() { Source = new Uri(path, UriKind.RelativeOrAbsolute) });

            // The host is told before the menu is translated again; it gets an empty code, not the
            // language name.
            if (ChangeLang != null) ChangeLang("");
            UserAuthorityManagementWinform.BLL.B_Interface bll_Interface = new UserAuthorityManagementWinform.BLL.B_Interface();
            bll_Interface.MenuSetLanguage(ref this.mRoot);
            RefreshLoginUserAndMenus(null);
        }

        /// <summary>
        /// Forwards a menu-code click to the host unchanged. With no subscriber, the click is
        /// dropped here.
        /// </summary>
        private void MenuClickDelegEvent3(string pMenuNo, List<UserAuthorityManagementWinform.Model.AuthModel> pListAuth)
        {
            if (MenuClickDeleg != null)
            {
                MenuClickDeleg(pMenuNo, pListAuth);
            }
        }

        /// <summary>
        /// Maps fixed menu codes to actions: it opens modal forms, switches language, logs in or
        /// out, or closes the main window. Codes with an empty case, and unknown codes, do nothing.
        /// Any exception is shown in a message box.
        /// </summary>
        private void MenuClickDelegEvent2(string pMenuNo, List<UserAuthorityManagementWinform.Model.AuthModel> pListAuth)
        {
            
            try
            {
                UserAuthorityManagementWinform.BLL.B_Interface bll_Interface = new UserAuthorityManagementWinform.BLL.B_Interface();
                switch (pMenuNo)
                {
                    case "M001":
                        break;
                    case "M003": // 組成料桶
                        frm_MaterialAndBucket aFrm003 = new frm_MaterialAndBucket();
                        // The handler is attached before ShowDialog, which blocks until the form
                        // closes. Whenever the form raises doDelegCommon, the host receives
                        // "MaterialAndBucket".
                        aFrm003.doDelegCommon += (string[] p) =>
                        { if(AfterMenuClick!=null) this.AfterMenuClick("MaterialAndBucket");};
                        aFrm003.ShowDialog();
                        break;
                    case "M004": // 配方管理
                        frm_Formula aFrm004 = new frm_Formula();
                        aFrm004.ShowDialog();
                        break;

                    case "M005": // 離開系統
                        // Closing the main window here goes through that window's normal close
                        // path.
                        App.Current.MainWindow.Close();
                        break;

                    case "M006": // 系統參數設定
                        break;
                    case "M007": // 料號條碼
                        frm_MaterialBarcode aFrm007 = new frm_MaterialBarcode();
                        aFrm007.ShowDialog();
                        break;

                    case "M008":
                        frm_BucketStockAdjust frm_BSA = new frm_BucketStockAdjust();
                        // Raises "BucketStock" to the host when the stock adjustment form signals
                        // through doDelegCommon.
                        frm_BSA.doDelegCommon += (string[] p) =>
                        { if (AfterMenuClick != null) this.AfterMenuClick("BucketStock"); };
                        frm_BSA.ShowDialog();
                        break;
                    case "M009": // 入料條碼
                        break;
                    case "M010": // 製造批次維護
                        frm_WorkOrder frm_WorkOrder_x = new frm_WorkOrder();
                        frm_WorkOrder_x.ShowDialog();
                        break;
                    case "M011": // 完工批次刪除
                        frm_FinishWorkOrder fFinishWorder = new frm_FinishWorkOrder();
                        fFinishWorder.ShowDialog();
                        break;
                    case "M012": // 異常回首
                        break;
                    case "M013": // 過磅記錄總表
                        frm_Rpt_WeighingRecord aFrm013 = new frm_Rpt_WeighingRecord();
                        aFrm013.ShowDialog();
                        break;
                    case "M014": // 過磅條碼
                        frm_WeighingBarcode aFrm014 = new frm_WeighingBarcode();
                        aFrm014.ShowDialog();
                        break;
                    case "M015": // 異常記錄
                        frm_Rpt_ErrorLog aFrm015 = new frm_Rpt_ErrorLog();
                        aFrm015.ShowDialog();
                        break;
                    case "M016":
                        frm_Rpt_BucketStockAdjust aFrm016 = new frm_Rpt_BucketStockAdjust();
                        aFrm016.ShowDialog();
                        break;
                    case "M017":
                        frm_Rpt_WorkOrderCostAnalysis aFrm017 = new frm_Rpt_WorkOrderCostAnalysis();
                        aFrm017.ShowDialog();
                        break;

                    case "M018":
                        frm_Rpt_BucketStockInRecord aFrm018 = new frm_Rpt_BucketStockInRecord();
                        aFrm018.ShowDialog();
                        break;

                    case "M019": // 特殊參數
                        break;

                    case "M020": // 記錄查詢
                        frm_Rpt_ManualWeighingInquiry aFrm020 = new frm_Rpt_ManualWeighingInquiry();
                        aFrm020.ShowDialog();
                        break;

                    case "M021":
                        break;

                    case "M022": // 修改密碼
                        UserAuthorityManagementWinform.FormsStyle2.frm_UserChangePassword aFrm022 = new UserAuthorityManagementWinform.FormsStyle2.frm_UserChangePassword();
                        aFrm022.ShowDialog();
                        break;

                    case "M023":
                        break;

                    case "M024":
                        // The authority library's language is set before _changeLanguage stores
                        // the same code in Common.Mtd.Language and merges its resource file. The
                        // cases M025 to M028 follow the same pattern for the other four codes.
                        UserAuthorityManagementWinform.Common.Mtd.Language = "zh-CN";
                        this._changeLanguage("zh-CN");
                        break;
                    case "M025":
                        UserAuthorityManagementWinform.Common.Mtd.Language = "zh-TW";
                        this._changeLanguage("zh-TW");
                        break;
                    case "M026":
                        UserAuthorityManagementWinform.Common.Mtd.Language = "en-US";
                        this._changeLanguage("en-US");
                        break;
                    case "M027":
                        UserAuthorityManagementWinform.Common.Mtd.Language = "id-ID";
                        this._changeLanguage("id-ID");
                        break;
                    case "M028":
                        UserAuthorityManagementWinform.Common.Mtd.Language = "vi-VN";
                        this._changeLanguage("vi-VN");
                        break;

                    case "M029":
                        // With CommType 0 the configuration dialog opens here; with 1 the host is
                        // asked to show "SystemConfig"; any other value does nothing.
                        if (Common.Mtd.CommType == 0)
                        {
                            frm_SystemConfig aFrm029 = new frm_SystemConfig();
                            aFrm029.ShowDialog();
                        }
                        else if (Common.Mtd.CommType == 1)
                        {
                            if (AfterMenuClick != null) this.AfterMenuClick("SystemConfig");
                        }
                        break;
                    case "M030":
                        if (Common.Mtd.CommType == 0)
                        {
                            frm_FactoryConfig aFrm030 = new frm_FactoryConfig();
                            // With CommType 0, the host hears "FactoryParaConf" only when the
                            // dialog raises ModifyFactoryConfig. With CommType 1 it hears the code
                            // at once, and no dialog opens.
                            aFrm030.ModifyFactoryConfig += delegate()
                            {
                                if (AfterMenuClick != null)
                                {
                                    AfterMenuClick("FactoryParaConf");
                                }
                            };
                            aFrm030.ShowDialog();
                        }
                        else if (Common.Mtd.CommType == 1)
                        {
                            if (AfterMenuClick != null) this.AfterMenuClick("FactoryParaConf");
                        }
                        

                        break;

                    case "M031": // Logout
                        bll_Interface.Logout();
                        break;
                    case "M032": // Login
                        bll_Interface.Login();
                        break;
                    case "M033":
                        break;

                    case "M034": // 群組資料
                        UserAuthorityManagementWinform.FormsStyle2.frm_UserGroup aFrm034 = new UserAuthorityManagementWinform.FormsStyle2.frm_UserGroup();
                        aFrm034.ShowDialog();
                        break;
                    case "M035": // 群組授權維護
                        UserAuthorityManagementWinform.FormsStyle2.frm_GroupAuthUserWinform aFrm035 = new UserAuthorityManagementWinform.FormsStyle2.frm_GroupAuthUserWinform();
                        aFrm035.ShowDialog();
                        break;

                    case "M036": // 群組資訊查詢
                        break;

                    case "M037":
                        break;

                    case "M038": // 使用者資訊維護
                        UserAuthorityManagementWinform.FormsStyle2.frm_User aFrm038 = new UserAuthorityManagementWinform.FormsStyle2.frm_User();
                        aFrm038.ShowDialog();
                        break;
                    case "M039": // 使用者群組設定
                        UserAuthorityManagementWinform.FormsStyle2.frm_UserGroupMapping aFrm039 = new UserAuthorityManagementWinform.FormsStyle2.frm_UserGroupMapping();
                        aFrm039.ShowDialog();
                        break;

                    case "M040": // 批次報表
                        frm_Rpt_BatchReport frm_Rpt_BatchReport_x = new frm_Rpt_BatchReport();
                        frm_Rpt_BatchReport_x.ShowDialog();
                        break;

                    case "M041": // 貯槽建置
                        frm_TankStorageAdd frm_TankStorageAdd_x = new frm_TankStorageAdd();
                        // Raises the same "BucketStock" code as M008, so the host refreshes the
                        // same view after either form signals.
                        frm_TankStorageAdd_x.doDelegCommon += (string[] p) =>
                        { if(AfterMenuClick!=null) this.AfterMenuClick("BucketStock");};
                        frm_TankStorageAdd_x.ShowDialog();
                        break;

                    case "M042":
                        break;

                    case "M043": // 啟動/停止拉料
                        int depth=0;
                        this._test(ref depth,pListAuth);
                        MessageBox.Show("depth:"+depth.ToString());
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void _test(ref int depth,List<UserAuthorityManagementWinform.Model.AuthModel> pListAuth)
        {
        }

        /// <summary>
        /// Handles a click whose command is a string array. Index 0 selects the mode: "1" opens a
        /// WinForms form by type name, "2" opens a FrmTemp form, and "3" runs a named command. A
        /// null array, an array with one element, or any other mode value is ignored.
        /// </summary>
        private void MenuClickDelegEvent(string[] strArr)
        {
            
            if (strArr != null && strArr.Length > 1)
            {
                // 指令碼清單
                if (strArr[0] == "1")
                {
                    Type tForm = null;
                    // Type names containing "UserAuthorityManagementWinform" are resolved from
                    // that DLL in the application base directory. Other names go to Type.GetType,
                    // which finds a name without an assembly part only in the calling assembly or
                    // mscorlib.
                    if (strArr[1].Trim().IndexOf("UserAuthorityManagementWinform") < 0)
                    {
                        tForm = Type.GetType(strArr[1].Trim());
                    }
                    else
                    {
                        tForm = System.Reflection.Assembly.LoadFile(AppDomain.CurrentDomain.BaseDirectory + "UserAuthorityManagementWinform.dll").GetType(strArr[1].Trim());
                    }

                    if (tForm != null)
                    {
                        // CreateInstance needs a public parameterless constructor. The "as" cast
                        // gives null for a type that is not a Form, and then nothing is shown.
                        System.Windows.Forms.Form frmObj = Activator.CreateInstance(tForm) as System.Windows.Forms.Form;
                        if (frmObj != null)
                        {
                            // Element 2, trimmed, becomes the form's Tag before it opens modally.
                            // For example, {"1", " Ns.FormA ", " X "} opens Ns.FormA with Tag "X".
                            frmObj.Tag = strArr[2].Trim();
                            frmObj.ShowDialog();
                        }
                    }
                }
                else if (strArr[0] == "2")
                {
                    // Only Type.GetType is used in this mode, so the form type must be findable
                    // from this assembly or be assembly-qualified.
                    Type tForm = Type.GetType(strArr[1].Trim());
                    if (tForm != null)
                    {
                        AutoScale.Forms.frmTemplates.FrmTemp frmObj = Activator.CreateInstance(tForm) as AutoScale.Forms.frmTemplates.FrmTemp;
                        if (frmObj != null)
                        {
                            // Mode "2" reads element 3 as the Tag and element 2 as the code handed
                            // to AfterMenuClick.
                            frmObj.Tag = strArr[3].Trim();
                            // The handler captures strArr, so each time the form raises
                            // doDelegCommon the host gets strArr[2] trimmed; it is attached before
                            // the blocking ShowDialog.
                            frmObj.doDelegCommon += delegate(string[] p)
                            {
                                if (AfterMenuClick != null) AfterMenuClick(strArr[2].Trim());
                            };
                            frmObj.ShowDialog();
                        }
                    }
                }
                else if (strArr[0] == "3")
                {
                    UserAuthorityManagementWinform.BLL.B_Interface bll_Interface = new UserAuthorityManagementWinform.BLL.B_Interface();
                    // The trimmed element 1 names the command. Each of the five language codes is
                    // passed both to the authority library and to _changeLanguage, the same as
                    // M024 to M028.
                    switch (strArr[1].Trim())
                    {
                        case "exit": App.Current.MainWindow.Close(); break;
                        case "logout": bll_Interface.Logout(); break;
                        case "login": bll_Interface.Login(); break;
                        case "zh-CN":
                            UserAuthorityManagementWinform.Common.Mtd.Language = strArr[1].Trim();
                            this._changeLanguage(strArr[1].Trim());
                            break;
                        case "zh-TW":
                            UserAuthorityManagementWinform.Common.Mtd.Language = strArr[1].Trim();
                            this._changeLanguage(strArr[1].Trim());
                            break;
                        case "en-US":
                            UserAuthorityManagementWinform.Common.Mtd.Language = strArr[1].Trim();
                            this._changeLanguage(strArr[1].Trim());
                            break;
                        case "id-ID":
                            UserAuthorityManagementWinform.Common.Mtd.Language = strArr[1].Trim();
                            this._changeLanguage(strArr[1].Trim());
                            break;
                        case "vi-VN":
                            UserAuthorityManagementWinform.Common.Mtd.Language = strArr[1].Trim();
                            this._changeLanguage(strArr[1].Trim());
                            break;
                        // Same CommType routing as menu code M029.
                        case "WeighingParaConfClick":
                            if (Common.Mtd.CommType == 0)
                            {
                                frm_SystemConfig aFrm029 = new frm_SystemConfig();
                                aFrm029.ShowDialog();
                            }
                            else if (Common.Mtd.CommType == 1)
                            {
                                if (AfterMenuClick != null) this.AfterMenuClick("SystemConfig");
                            }
                            break;
                        // Same routing as menu code M030, including the ModifyFactoryConfig hookup
                        // before the dialog opens.
                        case "FactoryParaConfClick":
                            if (Common.Mtd.CommType == 0)
                            {
                                frm_FactoryConfig fCfg = new frm_FactoryConfig();
                                fCfg.ModifyFactoryConfig += delegate()
                                {
                                    if (AfterMenuClick != null)
                                    {
                                        AfterMenuClick("FactoryParaConf");
                                    }
                                };
                                fCfg.ShowDialog();
                            }
                            else if (Common.Mtd.CommType == 1)
                            {
                                if (AfterMenuClick != null) this.AfterMenuClick("FactoryParaConf");
                            }

                            break;
                        default: break;
                    }
                }
            }
        }

        /// <summary>
        /// Right-clicking the version text sends a key-down and then a key-up of the left Windows
        /// key, which acts as a single press of that key.
        /// </summary>
        private void AppVer_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            AutoScale.Forms.Classes.Class1.KeyboardSend.KeyDown(System.Windows.Forms.Keys.LWin);
            AutoScale.Forms.Classes.Class1.KeyboardSend.KeyUp(System.Windows.Forms.Keys.LWin);
        }
    }
}
