/*
 * Adapts a System.IO.Ports SerialPort to ISerialPort in the same way as the SerialPortStream
 * wrapper: settings are mapped when the port field is built, and members forward to the port with
 * setters that write only on change. Its stop-bit, handshake and disposal handling differ, and
 * IsOpen reads the port directly.
 */
using Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;

namespace Selratia.Spectrometer.Private.SpectroSerialPort.Wrapper;

public class SerialPortWrapper(string comPort, int baudRate, int dataBits, Parity parity, StopBits stopBits, Handshake handshake, string newLine) : ISerialPort
{
    /// <summary>
    /// The System.IO.Ports constructor order is port, baud rate, parity, data bits, stop bits, so
    /// parity comes before data bits here.
    /// </summary>
    readonly System.IO.Ports.SerialPort serialPort = new(comPort, baudRate, GetSerialPortParity(parity), dataBits, GetSerialPortStopBits(stopBits))
    {
        Handshake = GetSerialPortHandshake(handshake),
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
            // Writes only when the value changes, like the other wrapper's setters.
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
            if (serialPort.Handshake != GetSerialPortHandshake(value))
            {
                serialPort.Handshake = GetSerialPortHandshake(value);
            }
        }
    }

    /// <summary>
    /// Unlike the SerialPortStream wrapper, this does no disposal check and returns the port's
    /// IsOpen as it is.
    /// </summary>
    public bool IsOpen => serialPort.IsOpen;

    public int BytesToRead => serialPort.BytesToRead;

    public void DiscardInBuffer() => serialPort.DiscardInBuffer();

    public void DiscardOutBuffer() => serialPort.DiscardOutBuffer();

    /// <summary>
    /// ReadChar returns an int, which is narrowed here to a char.
    /// </summary>
    public char ReadChar() => (char)serialPort.ReadChar();

    public string ReadExisting() => serialPort.ReadExisting();

    private static System.IO.Ports.Parity GetSerialPortParity(Parity parity)
    {
        return parity switch
        {
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Parity.Even => System.IO.Ports.Parity.Even,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Parity.Odd => System.IO.Ports.Parity.Odd,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Parity.Space => System.IO.Ports.Parity.Space,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Parity.Mark => System.IO.Ports.Parity.Mark,
            _ => System.IO.Ports.Parity.None,// serial port none
        };
    }

    private static System.IO.Ports.StopBits GetSerialPortStopBits(StopBits stopBits)
    {
        // All four values map, including None to StopBits.None, which the RJCP wrapper turns into
        // one stop bit instead.
        return stopBits switch
        {
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.StopBits.Two => System.IO.Ports.StopBits.Two,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.StopBits.One5 => System.IO.Ports.StopBits.OnePointFive,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.StopBits.None => System.IO.Ports.StopBits.None,
            _ => System.IO.Ports.StopBits.One,
        };
    }

    private static System.IO.Ports.Handshake GetSerialPortHandshake(Handshake handshake)
    {
        // Only Rts, RtsXOn and XOn have counterparts; Dtr, DtrRts, DtrRtsXOn and DtrXOn fall to
        // None, as None itself does.
        return handshake switch
        {
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.Rts => System.IO.Ports.Handshake.RequestToSend,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.RtsXOn => System.IO.Ports.Handshake.RequestToSendXOnXOff,
            Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces.Handshake.XOn => System.IO.Ports.Handshake.XOnXOff,
            _ => System.IO.Ports.Handshake.None
        };
    }

    public async ValueTask DisposeAsync()
    {
        // Uses asynchronous disposal when the port offers it, and otherwise disposes it
        // synchronously.
        if (serialPort is IAsyncDisposable disposable)
        {
            await disposable.DisposeAsync();
        }
        else
        {
            serialPort?.Dispose();
        }
    }
}
