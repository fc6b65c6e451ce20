// Stand-in: the label printer on the network (raw printing on a TCP port), which this program cannot
// have here. Each connection is one print job: the printer commands sent until the sender closes. It
// prints every job, appends it to its record file and keeps it in Jobs; it prints nothing on paper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LabelPrinter
{
    public class PrinterServer
    {
        private readonly TcpListener listener;
        private readonly string recordFile;
        private readonly List<string> jobs = new List<string>();

        public PrinterServer(int port, string recordFile)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.recordFile = recordFile;
        }

        /// <summary>
        /// The jobs received, oldest first.
        /// </summary>
        public List<string> Jobs
        {
            get { lock (jobs) return new List<string>(jobs); }
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                using (client)
                using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                {
                    string job = reader.ReadToEnd();
                    lock (jobs)
                    {
                        jobs.Add(job);
                        Console.Write(job);
                        File.AppendAllText(recordFile, job, Encoding.UTF8);
                    }
                }
            }
        }
    }
}
