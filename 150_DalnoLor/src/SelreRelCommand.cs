/*
 * Sends framed text commands over a serial port and waits for the framed reply. Transact builds a
 * packet of SOH, a three-digit hex body length, a "1", the body and a four-digit hex byte-sum
 * checksum, writes it, then polls until a reply arrives or a timer expires. ComEvent runs on the
 * port's receive thread, collecting text into the shared buffer until one packet is complete.
 * CheckData copies the body into the shared parameter field and starts a background worker, whose
 * DataReady acts on the body's first character. Open must run before Transact, Close or Dispose,
 * since they all use serialPort.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;

namespace DalnoLor
{
    public class SelreRelCommand
    {
        /// <summary>
        /// Start-of-header character that begins every packet, used both to frame output and to
        /// resynchronise the receive buffer.
        /// </summary>
        private const string Soh = "\x01";
        private int baudRate = 9600;
        private SerialPort serialPort;
        private string parameter;
        private string buffer = "";
        private string transactReturnValue = "";
        private bool isTimeout;
        private bool isDataComplete;
        private BackgroundWorker workerThread;
        public EventHandler OnButtonPressed;

        public delegate void HaveDataEventHandler();

        private HaveDataEventHandler haveDataEvent;

        public event HaveDataEventHandler HaveData
        {
            add { haveDataEvent += value; }
            remove { haveDataEvent -= value; }
        }

        private void ComEvent(object e, SerialDataReceivedEventArgs sender)
        {
            // Short pauses let the rest of a burst arrive, so one event usually gathers a whole
            // packet.
            Thread.Sleep(10);
            while (serialPort.BytesToRead > 0)
            {
                buffer += serialPort.ReadExisting();
                Thread.Sleep(10);
            }

            // At least SOH and the three length digits are needed before the expected size can be
            // read.
            if (buffer.Length < 4)
                return;

            try
            {
                // Packet size is the body length plus 9: SOH, three hex digits, one header
                // character and four checksum characters; "005" gives 5 + 9 = 14.
                var iLengthRequired = int.Parse(buffer.Substring(1, 3), System.Globalization.NumberStyles.HexNumber) + 9;
                // Longer than one packet means stray or merged data; the buffer is cut back to its
                // last SOH and checked again, so reassembly restarts at the newest packet. When the
                // only SOH is at the start, the first packet is checked and the surplus dropped.
                if (buffer.Length > iLengthRequired)
                {
                    var index = buffer.LastIndexOf(Soh, StringComparison.Ordinal);
                    if (index > 0)
                    {
                        buffer = buffer.Substring(index, buffer.Length - index);
                        ComEvent(e, sender);
                    }
                    else if (index == 0)
                    {
                        buffer = buffer.Substring(0, iLengthRequired);
                        CheckData(buffer);
                    }
                }
                else if (buffer.Length == iLengthRequired)
                {
                    CheckData(buffer);
                }
            }
            catch
            {
                // A non-hex length or an out-of-range slice drops everything received so far.
                buffer = "";
            }
        }

        private void CheckData(string sData)
        {
            // The body starts after the five header characters, so the trailing four checksum
            // characters are excluded.
            parameter = sData.Substring(5,
                int.Parse(sData.Substring(1, 3), System.Globalization.NumberStyles.HexNumber));

            try
            {
                // If the worker is still busy, or Transact has not yet created one, this throws
                // and the buffer is kept.
                workerThread.RunWorkerAsync();
                buffer = "";
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void DataReady(object sender, DoWorkEventArgs e)
        {
            // "X" ends the wait with no return value, "K" raises OnButtonPressed, and anything
            // else raises HaveData.
            switch (parameter.Substring(0, 1))
            {
                case "X":
                    isDataComplete = true;
                    break;
                case "K":
                    OnButtonPressed?.Invoke(this, new EventArgs());
                    break;
                default:
                    try
                    {
                        haveDataEvent?.Invoke();
                    }
                    catch
                    {
                        // ignored
                    }

                    break;
            }

            // Cleared only after the handlers run, so a HaveData handler can still read the body.
            parameter = "";
        }

        public void Open(string port, int rate)
        {
            this.baudRate = rate;
            serialPort = new SerialPort(port, this.baudRate, Parity.None, 8, StopBits.One);
            serialPort.DataReceived += ComEvent;
            // A threshold of 1 raises DataReceived as soon as any byte arrives.
            serialPort.ReceivedBytesThreshold = 1;
            serialPort.Open();
        }

        public void Close()
        {
            if (serialPort.IsOpen)
                serialPort.Close();
        }

        public void Dispose()
        {
            if (serialPort.IsOpen)
                serialPort.Close();
        }

        private static string BuildHeader(int iBodyLength)
        {
            // The length must fit three hex digits, so longer bodies wrap; for example, 4100
            // becomes 4.
            iBodyLength = iBodyLength & 0xFFF; // range 0 to 4095
            return Soh + iBodyLength.ToString("X3") + "1";
        }

        private static string Checksum(string sBuffer)
        {
            long lSum = 0;
            // Sums the ASCII byte values of header and body; characters outside ASCII are encoded
            // as '?'.
            lSum = Encoding.ASCII.GetBytes(sBuffer).Aggregate(lSum, (current, b) => current + b);
            // Only the low 16 bits are kept, matching four hex digits.
            lSum = lSum & 0xFFFF; // 16 bit value
            return lSum.ToString("X4");
        }

        private void OnTimeout(object source, ElapsedEventArgs e)
        {
            // Clearing the shared state makes a timed-out Transact return an empty string.
            transactReturnValue = "";
            parameter = "";
            buffer = "";
            isTimeout = true;
        }

        public string Transact(string sCommand, double timeoutInMilliseconds)
        {
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            var aTimer = new System.Timers.Timer(timeoutInMilliseconds);
            // The timer fires once per transaction.
            aTimer.AutoReset = false;
            aTimer.Elapsed += OnTimeout;

            var sHeader = BuildHeader(sCommand.Length);
            var sPacket = sHeader + sCommand;
            var sChecksum = Checksum(sPacket);
            sPacket = sPacket + sChecksum;

            // Stale input is dropped so an earlier reply is not taken for this one.
            serialPort.DiscardInBuffer();
            parameter = "";
            buffer = "";
            isDataComplete = false;
            // Each call creates a new worker and subscribes its own HaveData handler, which is
            // removed after the wait.
            workerThread = new BackgroundWorker();
            workerThread.DoWork += DataReady;
            this.HaveData += SelreRelCommand_HaveData;
            // write packet
            serialPort.Write(sPacket);
            // The timeout is measured from when the packet was sent.
            aTimer.Enabled = true;
            isTimeout = false;
            do
            {
                Thread.Sleep(20);
            } while (!isDataComplete && !isTimeout);
            this.HaveData -= SelreRelCommand_HaveData;
            aTimer.Enabled = false;
            return transactReturnValue;
        }

        private void SelreRelCommand_HaveData()
        {
            // The reply body becomes the value Transact returns.
            transactReturnValue = parameter;
            isDataComplete = true;
        }
    }
}
