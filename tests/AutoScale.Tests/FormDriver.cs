using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace AutoScale.Tests
{
    /// <summary>
    /// Reaches a form's designer fields and handlers the way its own events would.
    /// </summary>
    public static class FormDriver
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object form, string field)
        {
            for (Type t = form.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Any);
                if (f != null) return (T)f.GetValue(form);
            }
            throw new MissingFieldException(form.GetType().Name, field);
        }

        /// <summary>
        /// Calls a handler such as btnQuery_Click(object, EventArgs) with null arguments.
        /// </summary>
        public static void Click(object form, string handler)
        {
            MethodInfo m = form.GetType().GetMethod(handler, Any);
            m.Invoke(form, new object[m.GetParameters().Length]);
        }

        /// <summary>
        /// Runs action on the first open form of type T as soon as it is shown (for dialogs a
        /// handler opens with ShowDialog), then closes it.
        /// </summary>
        public static Timer WhenShown<T>(Action<T> action) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                action(form);
                form.Close();
            };
            timer.Start();
            return timer;
        }

        public static void Select(DataGridView dgv, string column, string value)
        {
            dgv.ClearSelection();
            dgv.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[column].Value) == value).Selected = true;
        }
    }
}
