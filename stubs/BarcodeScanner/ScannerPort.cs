// Stand-in: the barcode scanner on its serial port (the port named in ScanBarcodeCOM), which this
// program cannot have here. The program listens on the port's BarcodeRead; a test or an example plays
// the operator scanning a label with Scan.
using System.Collections.Generic;

namespace BarcodeScanner
{
    public class ScannerPort
    {
        public delegate void BarcodeReadEventHandler(string barcode);

        private static readonly Dictionary<string, ScannerPort> ports = new Dictionary<string, ScannerPort>();

        /// <summary>
        /// A barcode the scanner read (one line, without its line end).
        /// </summary>
        public event BarcodeReadEventHandler BarcodeRead;

        /// <summary>
        /// The scanner on this port (made on first use).
        /// </summary>
        public static ScannerPort Get(string portName)
        {
            lock (ports)
            {
                ScannerPort port;
                if (!ports.TryGetValue(portName, out port))
                {
                    port = new ScannerPort();
                    ports.Add(portName, port);
                }
                return port;
            }
        }

        /// <summary>
        /// The operator scans a label: the scanner sends its text.
        /// </summary>
        public void Scan(string barcode)
        {
            BarcodeReadEventHandler handler = BarcodeRead;
            if (handler != null)
            {
                handler(barcode);
            }
        }
    }
}
