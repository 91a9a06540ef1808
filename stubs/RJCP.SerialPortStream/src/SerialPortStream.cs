// Stand-in for RJCP.SerialPortStream, written for this project: only the members the parts call.
// The work is handed on to System.IO.Ports.SerialPort; it is not the library's own driver.
using System;
using System.Threading.Tasks;

namespace RJCP.IO.Ports
{
    /// <summary>
    /// A serial port opened by name (COM1, /dev/ttyS0, ...) with fixed line settings.
    /// System.IO.Ports has no DTR/DSR flow control, so the DTR part of a handshake only asserts
    /// the DTR line; the RTS and XON/XOFF parts become the matching SerialPort handshake.
    /// </summary>
    public class SerialPortStream : IDisposable, IAsyncDisposable
    {
        private readonly System.IO.Ports.SerialPort port;
        private Handshake handshake;

        public SerialPortStream(string port, int baud, int data, Parity parity, StopBits stopbits)
        {
            this.port = new System.IO.Ports.SerialPort(port, baud, ToPortParity(parity), data, ToPortStopBits(stopbits));
        }

        public Handshake Handshake
        {
            get => handshake;
            set
            {
                port.Handshake = value switch
                {
                    Handshake.Rts or Handshake.DtrRts => System.IO.Ports.Handshake.RequestToSend,
                    Handshake.XOn or Handshake.DtrXOn => System.IO.Ports.Handshake.XOnXOff,
                    Handshake.RtsXOn or Handshake.DtrRtsXOn => System.IO.Ports.Handshake.RequestToSendXOnXOff,
                    _ => System.IO.Ports.Handshake.None
                };
                port.DtrEnable = value is Handshake.Dtr or Handshake.DtrRts or Handshake.DtrXOn or Handshake.DtrRtsXOn;
                handshake = value;
            }
        }

        public string NewLine
        {
            get => port.NewLine;
            set => port.NewLine = value;
        }

        public int ReadTimeout
        {
            get => port.ReadTimeout;
            set => port.ReadTimeout = value;
        }

        public int WriteTimeout
        {
            get => port.WriteTimeout;
            set => port.WriteTimeout = value;
        }

        public bool IsOpen => !IsDisposed && port.IsOpen;

        public bool IsDisposed { get; private set; }

        public int BytesToRead => port.BytesToRead;

        public void Open() => port.Open();

        public void Close() => port.Close();

        public string ReadLine() => port.ReadLine();

        public void WriteLine(string text) => port.WriteLine(text);

        /// <summary>Reads one character; -1 when none could be read.</summary>
        public int ReadChar() => port.ReadChar();

        public string ReadExisting() => port.ReadExisting();

        public void DiscardInBuffer() => port.DiscardInBuffer();

        public void DiscardOutBuffer() => port.DiscardOutBuffer();

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            port.Dispose();
            IsDisposed = true;
        }

        public ValueTask DisposeAsync()
        {
            Dispose();
            return default;
        }

        private static System.IO.Ports.Parity ToPortParity(Parity parity) => parity switch
        {
            Parity.Even => System.IO.Ports.Parity.Even,
            Parity.Odd => System.IO.Ports.Parity.Odd,
            Parity.Mark => System.IO.Ports.Parity.Mark,
            Parity.Space => System.IO.Ports.Parity.Space,
            _ => System.IO.Ports.Parity.None
        };

        private static System.IO.Ports.StopBits ToPortStopBits(StopBits stopBits) => stopBits switch
        {
            StopBits.One5 => System.IO.Ports.StopBits.OnePointFive,
            StopBits.Two => System.IO.Ports.StopBits.Two,
            _ => System.IO.Ports.StopBits.One
        };
    }
}
