/*
 * Holds the serial port and dispensing settings for the balance. The defaults are COM1, 9600 baud,
 * 8 data bits, no parity, one stop bit, no handshake and 10000 ms timeouts. The driver stores
 * these settings as XML, and deserializing goes through these properties, so the checking setters
 * also correct loaded values. Percent, BaudRate and Bits fall back to their defaults on invalid
 * input; the other setters accept any value. The two static lists tell a settings form which baud
 * rates and bit counts pass the checks.
 */
using System.IO.Ports;
using System.Linq;

namespace Selratia.Dispenser.Driver
{
    public class ManualMettlerDispenserConfiguration
    {
        private double percent = 10;
        private string comPort = "COM1";
        private int baudRate = 9600;
        private int bits = 8;
        private System.IO.Ports.Parity parityBit = System.IO.Ports.Parity.None;
        private System.IO.Ports.StopBits stopBits = System.IO.Ports.StopBits.One;
        private System.IO.Ports.Handshake handShake = Handshake.None;
        private int readTimeout = 10000;
        private int writeTimeout = 10000;

        public double Percent
        {
            get
            {
                return percent;
            }
            set
            {
                // Both bounds are exclusive: 0 and 100 reset the value to 10, while 0.5 or 99.9
                // are kept.
                if (value > 0 && value < 100)
                {
                    percent = value;
                }
                else
                {
                    percent = 10;
                }
            }
        }

        public string ComPort
        {
            get
            {
                return comPort;
            }
            set
            {
                comPort = value;
            }
        }

        public int BaudRate
        {
            get
            {
                return baudRate;
            }
            set
            {
                // Values not in BaudRates fall back to 9600. For example, 115200 becomes 9600.
                baudRate = BaudRates.Contains(value) ? value : 9600;
            }
        }

        public int Bits
        {
            get
            {
                return bits;
            }
            set
            {
                // Only 7 or 8 data bits are accepted; anything else, such as 6, becomes 8.
                bits = PossibleBits.Contains(value) ? value : 8;
            }
        }

        public System.IO.Ports.Parity ParityBit
        {
            get
            {
                return parityBit;
            }
            set
            {
                parityBit = value;
            }
        }
        
        public System.IO.Ports.StopBits StopBits
        {
            get
            {
                return stopBits;
            }
            set
            {
                stopBits = value;
            }
        }

        public System.IO.Ports.Handshake HandShake
        {
            get
            {
                return handShake;
            }
            set
            {
                handShake = value;
            }
        }

        /// <summary>
        /// Milliseconds, passed unchanged to SerialPort.ReadTimeout by the balance classes;
        /// WriteTimeout is handled the same way.
        /// </summary>
        public int ReadTimeout
        {
            get
            {
                return readTimeout;
            }
            set
            {
                readTimeout = value;
            }
        }

        public int WriteTimeout
        {
            get
            {
                return writeTimeout;
            }
            set
            {
                writeTimeout = value;
            }
        }

        private static readonly int[] BaudRates = new[] { 2400, 4800, 9600, 19200, 38400 };
        private static readonly int[] PossibleBits = new[] { 7, 8 };

        /// <summary>
        /// Returns the same array that the BaudRate setter checks against.
        /// </summary>
        public static int[] SelectableBaudRates
        {
            get
            {
                return BaudRates;
            }
        }

        public static int[] SelectableBits
        {
            get
            {
                return PossibleBits;
            }
        }

        public ManualMettlerDispenserConfiguration()
        {

        }
    }
}
