// Starts the label printer stand-in: LabelPrinter.exe [port] (19100 when not given; the program's
// LabelPrinter setting points here). Jobs are appended to PrintedLabels.log beside it. Runs until stopped (Ctrl+C).
using System;
using System.IO;
using System.Threading;

namespace LabelPrinter
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 19100;
            string recordFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrintedLabels.log");
            new PrinterServer(port, recordFile).Start();
            Console.WriteLine("Label printer stand-in on 127.0.0.1:{0}, recording to {1}", port, recordFile);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
