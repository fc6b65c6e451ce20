// Stands in for the weighing scale that the manual scale station (AutoScale ManualScalePC) reads
// over TCP (App.config ScaleAddress): every line the station sends ("W") is answered with one line,
// the weight in kg ("1.500"). The weight is whatever a test or the console last gave it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ScaleStandIn
{
    public class Scale : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private readonly object locker = new object();
        private decimal weight;

        /// <summary>
        /// The weight on the scale (kg)
        /// </summary>
        public decimal Weight
        {
            get { lock (locker) return weight; }
            set { lock (locker) weight = value; }
        }

        public Scale(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (locker) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // listener stopped
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()))
                {
                    while (reader.ReadLine() != null)
                    {
                        writer.WriteLine(Weight.ToString("0.000", CultureInfo.InvariantCulture));
                        writer.Flush();
                    }
                }
            }
            catch (Exception)
            {
                // connection closed
            }
        }

        public void Dispose()
        {
            listener.Stop();
            lock (locker)
            {
                foreach (TcpClient client in clients) client.Close();
                clients.Clear();
            }
        }
    }

    public static class Program
    {
        /// <summary>
        /// ScaleStandIn.exe [port]: serves the weights typed on the console, one per line (kg)
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 4001;
            using (Scale scale = new Scale(port))
            {
                Console.WriteLine("Scale stand-in on 127.0.0.1:" + port + "; type a weight (kg) per line, end with Ctrl+D");
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim() == "") continue;
                    scale.Weight = decimal.Parse(line.Trim(), CultureInfo.InvariantCulture);
                    Console.WriteLine("weight " + scale.Weight.ToString("0.000", CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
