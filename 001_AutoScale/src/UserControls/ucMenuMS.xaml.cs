/*
 * Serves as the application menu. It reports actions to its host through AfterMenuClick with a
 * code string and opens the formula-recheck windows modally. It switches the UI language by
 * storing the choice in Mtd.Language, merging the matching resource dictionary, and then raising
 * ChangeLang. Each language item's Tag holds its language code, and the check marks follow
 * Mtd.Language both on load and after every switch.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using System.IO;
using AutoScale.BLL;
using AutoScale.Model;
using AutoScale.Forms;
using AutoScale.Forms.Classes;

namespace AutoScale.UserControls
{
    /// <summary>
    /// ucMenuMS.xaml 的交互逻辑
    /// </summary>
    public partial class ucMenuMS : UserControl
    {
        public ucMenuMS()
        {
            InitializeComponent();

        }

        #region " AfterMenuClick "
        public delegate void ParamEventArgs(string MenuCode);

        /// <summary>
        /// 当执行完菜单事件时触发
        /// </summary>
        public event ParamEventArgs AfterMenuClick;
        #endregion

        #region " ChangeLang "
        /// <summary>
        /// 语言转变事件
        /// </summary>
        public event ParamEventArgs ChangeLang;
        #endregion

        #region[form loaded and close]

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (MenuItem mi in mLanguage.Items)
            {
                mi.IsChecked = mi.Tag.ToString() == Mtd.Language;
            }

            // Shows the assembly version, followed in brackets by the last write time of the
            // assembly file in yyyyMMdd form.
            AppVer.Text = string.Format("v:{0}[{1}]", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()
                , File.GetLastWriteTime(this.GetType().Assembly.Location).ToString("yyyyMMdd"));

        }

        #endregion

        #region[menu function]
        private void mFormulaRecheckSetting_Click(object sender, RoutedEventArgs e)
        {
            frm_FormulaRecheckParamSet frm = new frm_FormulaRecheckParamSet();

            // AfterMenuClick fires only if the dialog raises its event; closing the dialog without
            // it reports nothing.
            frm.FormulaRecheckParamEvent += delegate ()
            {
                if (AfterMenuClick != null) AfterMenuClick("FormulaRecheckSetting");
            };

            frm.ShowDialog();
        }

        // 退出
        private void mExit_Click(object sender, RoutedEventArgs e)
        {
            if (AfterMenuClick != null) AfterMenuClick("mExit");
        }

        // 配方复核记录
        private void mFormulaRecheckReport_Click(object sender, RoutedEventArgs e)
        {
            frm_FormulaRecheckRecord frm = new frm_FormulaRecheckRecord();
            frm.ShowDialog();
        }

        /// <summary>
        /// Handles every language item; the Tag of the clicked item becomes the language.
        /// </summary>
        private void mLangCN_Click(object sender, RoutedEventArgs e)
        {
            Mtd.Language = ((MenuItem)sender).Tag.ToString();

            foreach (MenuItem mi in mLanguage.Items)
            {
                mi.IsChecked = false;
                mi.IsChecked = mi.Tag.ToString() == Mtd.Language;
            }

            // A Tag of zh-CN gives Resources/Resources.zh-CN.xaml. Each switch appends another
            // dictionary, and WPF takes duplicate keys from the last merged dictionary, so the
            // newest language wins.
            string url = string.Format("Resources/Resources.{0}.xaml", Mtd.Language);
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
            {
                Source = new Uri(url, UriKind.RelativeOrAbsolute)
            });
            // The argument is empty, so handlers must read Mtd.Language to learn the new language.
            if (ChangeLang != null) ChangeLang("");
        }
        #endregion

        private void AppVer_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A right-click on the version text sends the left Windows key as a down followed by
            // an up, so the key is not left held.
            Class1.KeyboardSend.KeyDown(System.Windows.Forms.Keys.LWin);
            Class1.KeyboardSend.KeyUp(System.Windows.Forms.Keys.LWin);
        }
    }
}
