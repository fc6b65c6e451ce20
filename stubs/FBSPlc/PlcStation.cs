// Stand-in: the FBS PLC on the fieldbus (a station reached at IP:Port with its station number), which
// this program cannot have here. It keeps its registers (IO addresses such as M10 or D300) in memory and
// records every write it is sent, in order. A test or an example plays the PLC through SetValue and
// reads what it was sent from Received.
using System.Collections.Generic;

namespace FBSPlc
{
    public class PlcStation
    {
        private static readonly Dictionary<string, PlcStation> stations = new Dictionary<string, PlcStation>();

        private readonly Dictionary<string, int> registers = new Dictionary<string, int>();
        private readonly List<string> received = new List<string>();

        /// <summary>
        /// The station at this address (made on first use).
        /// </summary>
        public static PlcStation Connect(string ip, int port, string stationNo)
        {
            lock (stations)
            {
                string key = ip + ":" + port + "/" + stationNo;
                PlcStation station;
                if (!stations.TryGetValue(key, out station))
                {
                    station = new PlcStation();
                    stations.Add(key, station);
                }
                return station;
            }
        }

        /// <summary>
        /// Writes sent to this station, as "address=value", oldest first.
        /// </summary>
        public List<string> Received
        {
            get { lock (registers) return new List<string>(received); }
        }

        public void Write(string ioAddress, int value)
        {
            lock (registers)
            {
                received.Add(ioAddress + "=" + value);
                registers[ioAddress] = value;
            }
        }

        /// <summary>
        /// A register's value (0 when never set).
        /// </summary>
        public int Read(string ioAddress)
        {
            lock (registers)
            {
                int value;
                registers.TryGetValue(ioAddress, out value);
                return value;
            }
        }

        /// <summary>
        /// The PLC sets one of its registers (not recorded as sent).
        /// </summary>
        public void SetValue(string ioAddress, int value)
        {
            lock (registers)
            {
                registers[ioAddress] = value;
            }
        }

        /// <summary>
        /// Forgets the registers and what was sent (a PLC started afresh).
        /// </summary>
        public void Clear()
        {
            lock (registers)
            {
                registers.Clear();
                received.Clear();
            }
        }
    }
}
