// Starts the MES service stand-in: MesService.exe [port]; the port and the record file are
// settings in MesService.exe.config. Runs until stopped (Ctrl+C).
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace MesService
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"]);
            string recordFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["RecordFile"]);
            new MesServer(port, recordFile).Start();
            Console.WriteLine("MES stand-in on http://127.0.0.1:{0}/, recording to {1}", port, recordFile);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
