/*
 * Adapts an RJCP SerialPortStream to ISerialPort. The primary constructor's settings are
 * translated by static mappers when the stream field is built, and every member then forwards to
 * that stream. Property setters write only when the value changes, IsOpen reports false after
 * disposal, and DisposeAsync releases the stream.
 */
using Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;

namespace Selratia.Spectrometer.Private.SpectroSerialPort.Wrapper;

public class SerialPortStreamWrapper(string comPort, int baudRate, int dataBits, Parity parity, StopBits stopBits, Handshake handshake, string newLine) : ISerialPort
{
    /// <summary>
    /// Built once when the wrapper is created. This constructor takes data bits before parity,
    /// whereas the System.IO.Ports wrapper passes parity first. NewLine sets the terminator that
    /// ReadLine and WriteLine use.
    /// </summary>
    private readonly RJCP.IO.Ports.SerialPortStream serialPort = new(comPort, baudRate, dataBits, GetSerialPortStreamParity(parity), GetSerialPortStreamStopBits(stopBits))
    {
        Handshake = GetSerialPortStreamHandshake(handshake),
        NewLine = newLine
    };

    public void Open() => serialPort.Open();

    public void Close() => serialPort.Close();

    public string ReadLine() => serialPort.ReadLine();

    public void WriteLine(string cmd) => serialPort.WriteLine(cmd);

    public int ReadTimeout
    {
        get => serialPort.ReadTimeout;
        set
        {
            // Assigns only when the value differs, so repeating the same setting leaves the stream
            // untouched.
            if (serialPort.ReadTimeout != value)
            {
                serialPort.ReadTimeout = value;
            }
        }
    }

    public int WriteTimeout
    {
        get => serialPort.WriteTimeout;
        set
        {
            if (serialPort.WriteTimeout != value)
            {
                serialPort.WriteTimeout = value;
            }
        }
    }

    public Handshake Handshake
    {
        set
        {
            // Compares in RJCP terms, mapping the value once for the test and again for the
            // assignment.
            if (serialPort.Handshake != GetSerialPortStreamHandshake(value))
            {
                serialPort.Handshake = GetSerialPortStreamHandshake(value);
            }
        }
    }

    public bool IsOpen
    {
        get
        {
            // Checks for disposal first, so a disposed stream reports closed without its IsOpen
            // being read.
            if (serialPort.IsDisposed)
            {
                return false;
            }
            return serialPort.IsOpen;
        }
    }

    public int BytesToRead => serialPort.BytesToRead;

    public void DiscardInBuffer() => serialPort.DiscardInBuffer();

    public void DiscardOutBuffer() => serialPort.DiscardOutBuffer();

    /// <summary>
    /// SerialPortStream.ReadChar returns an int, which the cast narrows to a char.
    /// </summary>
    public char ReadChar() => (char)serialPort.ReadChar();

    public string ReadExisting() => serialPort.ReadExisting();

    private static RJCP.IO.Ports.Parity GetSerialPortStreamParity(Parity parity)
    {
        // Even, Odd, Space and Mark map by name; None and any undefined value give no parity.
        return parity switch
        {
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Parity.Even => RJCP.IO.Ports.Parity.Even,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Parity.Odd => RJCP.IO.Ports.Parity.Odd,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Parity.Space => RJCP.IO.Ports.Parity.Space,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Parity.Mark => RJCP.IO.Ports.Parity.Mark,
            _ => RJCP.IO.Ports.Parity.None,// serial port none
        };
    }

    private static RJCP.IO.Ports.StopBits GetSerialPortStreamStopBits(StopBits stopBits)
    {
        // Two and One5 map directly; One, None and any undefined value all give one stop bit.
        return stopBits switch
        {
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.StopBits.Two => RJCP.IO.Ports.StopBits.Two,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.StopBits.One5 => RJCP.IO.Ports.StopBits.One5,
            _ => RJCP.IO.Ports.StopBits.One,
        };
    }

    private static RJCP.IO.Ports.Handshake GetSerialPortStreamHandshake(Handshake handshake)
    {
        // Each of the seven named modes has an RJCP counterpart with the same name; None and any
        // undefined value give no handshake.
        return handshake switch
        {
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.Dtr => RJCP.IO.Ports.Handshake.Dtr,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.DtrRts => RJCP.IO.Ports.Handshake.DtrRts,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.DtrRtsXOn => RJCP.IO.Ports.Handshake.DtrRtsXOn,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.DtrXOn => RJCP.IO.Ports.Handshake.DtrXOn,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.Rts => RJCP.IO.Ports.Handshake.Rts,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.RtsXOn => RJCP.IO.Ports.Handshake.RtsXOn,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.XOn => RJCP.IO.Ports.Handshake.XOn,
            _ => RJCP.IO.Ports.Handshake.None
        };
    }

    public async ValueTask DisposeAsync()
    {
        // Awaits the stream's own asynchronous disposal.
        if (serialPort is not null)
        {
            await serialPort.DisposeAsync();
        }

    }
}
