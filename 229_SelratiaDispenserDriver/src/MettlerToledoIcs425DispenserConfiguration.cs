using System;
using System.Linq;
using System.IO.Ports;

namespace Selratia.Dispenser.Driver
{
	/// <summary>
	/// This class holds the configuration of this dispenser driver.
	/// </summary>
	public class MettlerToledoIcs425DispenserConfiguration
	{
		/// <summary>
		/// Holds the value of the tolerance value.
		/// </summary>
		private double percent = 10;

		/// <summary>
        /// Gets or sets the tolerance value.
        /// </summary>  
        public double Percent
		{
			// Tolerance in percent, only accepted strictly between 0 and 100.
			get { return percent; }
			set
			{
				if (value > 0 && value < 100)
				{
					// Any value outside that range resets the tolerance to 10, not to the previous
					// value.
					percent = value;
				}
				else
				{
					//default
					this.percent = 10;
				}
			}
		}

		/// <summary>
		/// Holds the id of the com port.
		/// </summary> 
		private string comPort = "COM1";

        /// <summary>
        /// Gets or sets the com port of this dispenser.
        /// </summary>      
        public string ComPort
		{
			get { return comPort; }
			set { comPort = value; }
		}

		/// <summary>
		/// Holds the value of the baud rate.
		/// </summary>
		private int baudRate = 9600;

		//The different available baud rates in this dispenser.
		private static readonly int[] BaudRates = new int[] { 2400, 4800, 9600, 19200, 38400 };

        /// <summary>
        /// Gets the different possible baud rates of the dispenser.
        /// </summary>      
        public static int[] SelectableBaudRates
		{
			// This returns the same static array used for validation, so changing its elements
			// changes which baud rates BaudRate accepts.
			get { return BaudRates; }
		}

        /// <summary>
        /// Gets or sets the baud rate that the dispenser uses for the serial transmission.
        /// </summary>
        public int BaudRate
		{
			get
			{
				return baudRate;
			}
			set
			{
				// An unsupported rate falls back to 9600 and does not raise an error.
				baudRate = BaudRates.Contains(value) ? value : 9600;
			}
		}

		/// <summary>
		/// Holds the value of the amount of bits.
		/// </summary>
		private int bits = 8;

		//The different available bits in this dispenser.
		private static readonly int[] PossibleBits = new int[] { 7, 8 };

        /// <summary>
        /// Gets the different possible amount of bits of the dispenser.
        /// </summary>      
        public static int[] SelectableBits
		{
			// The same shared array is used for validation of Bits.
			get { return PossibleBits; }
		}

        /// <summary>
        /// Gets or sets the number of bits in each character.
        /// </summary>
        public int Bits
		{
			get
			{
				return bits;
			}
			set
			{
				// Anything other than 7 or 8 becomes 8.
				bits = PossibleBits.Contains(value) ? value : 8;
			}
		}

		/// <summary>
		/// Holds the value of the parity.
		/// </summary>
		private Parity parityBit = System.IO.Ports.Parity.None;

        /// <summary>
        /// Gets or sets the parity-checking protocol.
        /// </summary>        
        public Parity ParityBit
		{
			get { return parityBit; }
			set { parityBit = value; }
		}

		/// <summary>
		/// Holds the value of the stop bit.
		/// </summary>
		private StopBits stopBits = StopBits.One;

        /// <summary>
        /// Gets or sets the standard number of stopbits per byte.
        /// </summary>
        public StopBits StopBits
		{
			get { return stopBits; }
			set { stopBits = value; }
		}

		/// <summary>
		/// Holds the value of the hand shake.
		/// </summary>
		private Handshake handShake = Handshake.None;

        /// <summary>
        /// Gets or sets the handshaking protocol for serial port transmission of data.
        /// </summary>      
        public Handshake HandShake
		{
			get { return handShake; }
			set { handShake = value; }
		}

		/// <summary>
		/// Holds the value of the read time out.
		/// </summary>
		private int readTimeout = 10000;

        /// <summary>
        /// Gets or sets the numbers of milliseconds before a time-out occurs when a read operation does not finish.
        /// </summary>     
        public int ReadTimeout
		{
			get { return readTimeout; }
			// No range check is made. The value is in milliseconds.
			set { readTimeout = value; }
		}

		/// <summary>
		/// Holds the value of the write time out.
		/// </summary>
		private int writeTimeout = 10000;

        /// <summary>
        /// Gets or sets the numbers of milliseconds before a time-out occurs when a write operation does not finish.
        /// </summary>     
        public int WriteTimeout
		{
			get { return writeTimeout; }
			set { writeTimeout = value; }
		}

		/// <summary>
		/// Holds the value of the host.
		/// </summary>
		private string host = "10.0.0.11";

        /// <summary>
        /// Gets or sets the host.
        /// </summary>     
        public string Host
		{
			get { return host; }
			// Host and Port are used for Ethernet, the serial fields for Com.
			set { host = value; }
		}

		/// <summary>
		/// Holds the value of the port.
		/// </summary>
		private int port = 4305;

        /// <summary>
        /// Gets or sets the port.
        /// </summary>     
        public int Port
		{
			get { return port; }
			set { port = value; }
		}

		/// <summary>
		/// Holds the value of the connection type.
		/// </summary>
		private ConnectionType connectionType = ConnectionType.Ethernet;

		/// <summary>
		/// Gets or sets the connection type.
		/// </summary>
		public ConnectionType ConnectionType
		{
			get { return connectionType; }
			set { connectionType = value; }
		}

		/// <summary>
		/// Holds the value of the tare mode.
		/// </summary>
		private TareMode tareMode = TareMode.TargetWeight;

		/// <summary>
		/// Gets or sets the tare mode.
		/// </summary>
		public TareMode TareMode
		{
			get { return tareMode; }
			// The default TargetWeight makes GetActualAmount add the target back to the reading.
			set { tareMode = value; }
		}
	}
}
