using Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;

namespace Selratia.Spectrometer.Private.SpectroSerialPort.Wrapper;

public static class SerialPortFactory
{
    /// <summary>
    /// # RJCP.SerialPortStream #
    /// 
    /// The wrapper should be OS-agnostic (OS = operating system): 
    /// 
    /// On Linux-based systems, it should be named after its full device path, 
    /// such as "/dev/ttyS0" (which would be equivalent to COM1).
    /// 
    /// This method creates a serial port wrapper 
    /// via the library "RJCP.SerialPortStream".
    /// </summary>
    public static ISerialPort CreateSerialPort(string comPort, int baudRate, int dataBits, Parity parity, StopBits stopBits, Handshake handshake, string newLine)
    {
        // Always returns the SerialPortStream-based wrapper; SerialPortWrapper is never chosen
        // here.
        return new SerialPortStreamWrapper(comPort, baudRate, dataBits, parity, stopBits, handshake, newLine);
    }
}
