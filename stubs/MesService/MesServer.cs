// Stand-in for the MES service (a factory server this program cannot have). It takes what the
// program's upload calls send: a POST of the task's data to /WorkOrderAdd, /WorkOrderUpt or
// /WeighingRecordAdd, JSON when sent as application/json. It prints and records every request,
// answers 200 to one it can read and 400 to one it cannot (other method or path, empty body,
// broken JSON).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Xml;

namespace MesService
{
    public class MesServer
    {
        private static readonly string[] paths = { "/WorkOrderAdd", "/WorkOrderUpt", "/WeighingRecordAdd" };
        private readonly HttpListener listener = new HttpListener();
        private readonly string recordFile;

        public MesServer(int port, string recordFile)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            this.recordFile = recordFile;
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            bool readable = request.HttpMethod == "POST" && paths.Contains(request.Url.AbsolutePath) && body.Trim() != ""
                && (!(request.ContentType ?? "").StartsWith("application/json") || IsJson(body));
            int status = readable ? 200 : 400;

            string record = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2} {3} -> {4}{5}{6}{5}",
                DateTime.Now, request.HttpMethod, request.Url.AbsolutePath, request.ContentType, status, Environment.NewLine, body);
            lock (this)
            {
                Console.Write(record);
                File.AppendAllText(recordFile, record, Encoding.UTF8);
            }

            byte[] answer = Encoding.UTF8.GetBytes(readable ? "OK" : "Refused");
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        private static bool IsJson(string text)
        {
            try
            {
                using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(text), XmlDictionaryReaderQuotas.Max))
                {
                    while (reader.Read())
                    {
                    }
                }
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }
    }
}
