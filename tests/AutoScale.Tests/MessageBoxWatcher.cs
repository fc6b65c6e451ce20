using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace AutoScale.Tests
{
    /// <summary>
    /// While alive, answers every message box the code under test shows (Mono's MessageBoxForm)
    /// with Answer, and records the texts shown.
    /// </summary>
    public sealed class MessageBoxWatcher : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        private readonly Timer timer = new Timer { Interval = 50 };

        public MessageBoxWatcher()
        {
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form.GetType().Name != "MessageBoxForm") continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Texts.Add((string)text.GetValue(form));
                    form.DialogResult = Answer;
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Pumps messages until the condition holds (or the time runs out).
        /// </summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
