/*
 * Shows a modal "please wait" box while a method runs on a thread-pool thread, then closes it.
 * Because the constructor blocks in ShowDialog, it returns or throws only after the method has
 * finished.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AutoScale.Forms.frmTemplates
{
    /// <summary>
    /// 等待框：构造时显示，同时在后台执行传入的方法，执行完关闭后构造才返回；方法的异常由构造抛出
    /// </summary>
    public class frmWaitingBox : Form
    {
        private readonly MethodInvoker method;
        private Exception error;

        public frmWaitingBox(MethodInvoker method)
        {
            this.method = method;
            Text = "";
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(240, 60);
            Controls.Add(new Label { Text = "请稍候...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Shown += frmWaitingBox_Shown;
            ShowDialog();
            if (error != null) throw error;
        }

        private void frmWaitingBox_Shown(object sender, EventArgs e)
        {
            // The method runs off the UI thread, so any controls it touches need Invoke. The
            // continuation runs whether the method succeeded or failed.
            Task.Factory.StartNew(() => method()).ContinueWith(t =>
            {
                // Unwraps the task's AggregateException so the constructor throws the method's own
                // exception.
                if (t.Exception != null) error = t.Exception.InnerException;
                // Close is marshalled to the UI thread, which releases ShowDialog in the
                // constructor.
                BeginInvoke(new MethodInvoker(Close));
            });
        }
    }
}
