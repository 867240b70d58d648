using System;
using System.IO.Ports;
using ASCOM.DeviceInterface;

namespace AlnitakLibrary
{
    /// <summary>
    /// The serial link to one unit at 9600 baud, 8 data bits, no parity, 1 stop bit. A command is
    /// ">", a letter and three characters, ended by CR; the reply is "*", the same letter, the
    /// unit's two-digit product number and the data, ended by LF.
    /// </summary>
    public class DeviceLink : IDisposable
    {
        private readonly SerialPort port;

        public DeviceLink(string portName)
        {
            port = new SerialPort(portName, 9600, Parity.None, 8, StopBits.One)
            {
                Handshake = Handshake.None,
                ReadTimeout = 1000,
                WriteTimeout = 1000,
                NewLine = "\n"
            };
            port.Open();
        }

        /// <summary>The product number of the last reply.</summary>
        public int ProductNumber { get; private set; }

        /// <summary>Sends a frame as it is and returns the reply line without its line end.</summary>
        public string Transact(string frame)
        {
            lock (port)
            {
                port.DiscardInBuffer();
                port.Write(frame);
                return port.ReadLine().TrimEnd('\r');
            }
        }

        /// <summary>Sends one command and returns the data that follows the product number.</summary>
        public string Command(char letter, string value = "000")
        {
            string reply = Transact(">" + letter + value + "\r");
            if (reply.Length < 4 || reply[0] != '*' || reply[1] != letter)
                throw new InvalidOperationException("Unexpected reply to " + letter + ": " + reply);
            ProductNumber = int.Parse(reply.Substring(2, 2));
            return reply.Substring(4);
        }

        /// <summary>Pings the unit and returns its product number.</summary>
        public int Ping()
        {
            Command('P');
            return ProductNumber;
        }

        /// <summary>
        /// Decodes the "qrs" data of a state reply (q motor running, s cover: 1 closed, 2 open,
        /// 3 timed out, 0 neither) for a unit of the given kind.
        /// </summary>
        public static CoverStatus DecodeCover(string state, Drivers kind)
        {
            if (kind != Drivers.FlipFlat && kind != Drivers.DustCover) return CoverStatus.NotPresent;
            if (state[0] == '1') return CoverStatus.Moving;
            switch (state[2])
            {
                case '1': return CoverStatus.Closed;
                case '2': return CoverStatus.Open;
                case '3': return CoverStatus.Error;
                default: return CoverStatus.Unknown;
            }
        }

        /// <summary>Decodes the lamp bit r of a state reply for a unit of the given kind.</summary>
        public static CalibratorStatus DecodeCalibrator(string state, Drivers kind)
        {
            if (kind == Drivers.DustCover) return CalibratorStatus.NotPresent;
            return state[1] == '1' ? CalibratorStatus.Ready : CalibratorStatus.Off;
        }

        public void Dispose()
        {
            port.Close();
        }
    }
}
