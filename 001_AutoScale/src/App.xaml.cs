/*
 * Loads, at startup, the resource dictionary for the current language, so UI text bound to its
 * keys resolves from that file.
 */
using System;
using System.Windows;

namespace AutoScale
{
    /// <summary>
    /// App.xaml 的交互逻辑：程序入口，主窗口为 ManualScalePC01
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 启动时载入当前语言（App.config 的 Language）的资源字典，菜单切换语言时再加入新语言的
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // base.OnStartup runs first; a language code X gives the relative path
            // Resources/Resources.X.xaml.
            Resources.MergedDictionaries.Add(new ResourceDictionary()
            {
                Source = new Uri(string.Format("Resources/Resources.{0}.xaml", Common.Mtd.Language), UriKind.RelativeOrAbsolute)
            });
        }
    }
}
