/*
 * A base class implementing INotifyPropertyChanged, plus two small view models built on it.
 * Subclasses store the value first and then call OnPropertyChanged with the exact property name,
 * since bindings refresh only for a matching name.
 */
using System.ComponentModel;

namespace CustomScale.Business.PropertyUI
{
    /// <summary>
    /// 界面绑定的属性通知
    /// </summary>
    public class PropertyNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Raised even when the new value equals the old one; with no subscriber nothing
            // happens.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// 运行按钮：标题随运行状态与语言
    /// </summary>
    public class RunButtonNotify : PropertyNotify
    {
        private string titleName = "";
        public string TitleName
        {
            get { return titleName; }
            set { titleName = value; OnPropertyChanged("TitleName"); }
        }
    }

    /// <summary>
    /// 秤的实时重量（称重器号→重量）
    /// </summary>
    public class MeasuringRealValueNotify : PropertyNotify
    {
        private string scaleValue = "";
        public string ScaleValue
        {
            get { return scaleValue; }
            set { scaleValue = value; OnPropertyChanged("ScaleValue"); }
        }
    }
}
