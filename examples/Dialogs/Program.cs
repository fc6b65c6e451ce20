using System;
using System.Linq;
using System.Windows.Forms;

namespace Dialogs
{
    /// <summary>
    /// Example: Dialogs.exe &lt;dialog class&gt; [constructor arguments]
    /// e.g. frm_FormulaRecheckParamSet, or frm_WorkOrderFormula WO20261201.
    /// The class is looked up in AutoScale.Forms, then by full name in AutoScale and DataBackupRestore.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Dialogs.exe <dialog class> [constructor arguments]");
                return 2;
            }
            Type type = new[] { typeof(AutoScale.Forms.frmTemplates.FrmTemp).Assembly, typeof(DataBackupRestore.BaseForm).Assembly }
                .Select(a => a.GetType("AutoScale.Forms." + args[0]) ?? a.GetType(args[0]))
                .FirstOrDefault(t => t != null);
            if (type == null)
            {
                Console.Error.WriteLine("no dialog named " + args[0]);
                return 2;
            }
            Application.EnableVisualStyles();
            Form form = (Form)Activator.CreateInstance(type, args.Skip(1).Cast<object>().ToArray());
            form.ShowDialog();
            return 0;
        }
    }
}
