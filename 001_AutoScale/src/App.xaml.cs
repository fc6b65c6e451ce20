using System.Windows;

namespace AutoScale
{
    /// <summary>
    /// App.xaml 的交互逻辑：程序入口，主窗口为 ManualScalePC01
    /// </summary>
    public partial class App : Application
    {
    }
}
