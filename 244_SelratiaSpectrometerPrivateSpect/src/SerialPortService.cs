/*
 * Reads one line from a System.IO.Ports port character by character, after briefly polling for
 * incoming bytes and skipping any line ends that come before the text.
 */
using Selratia.Spectrometer.Private.SpectroSerialPort.Constants;
using System.IO.Ports;
using System.Text;

namespace Selratia.Spectrometer.Private.SpectroSerialPort;

public static class SerialPortService
{
    public static string ReadLine(SerialPort rs232Port)
    {
        var dataReceivedCount = 0;
        // Polls up to 10 times at 10 ms each, about 100 ms in total, then reads anyway; ReadChar
        // then blocks for as long as the port's ReadTimeout allows.
        while (dataReceivedCount < 10 && rs232Port.BytesToRead == 0)
        {
            Thread.Sleep(10);
            dataReceivedCount++;
        }

        var sb = new StringBuilder();
        var dataReceived = false;
                while (!dataReceived)
                {
                    // A closed port throws away any partial text and returns an empty string.
                    if (!rs232Port.IsOpen)
                    {
                        sb.Clear();
                        return sb.ToString();
                    }

                    var ch = rs232Port.ReadChar();
                    // CR or LF ends a line only once text exists, so leading line ends are
                    // skipped: "\r\nABC\r\n" returns "ABC" and leaves the final "\n" for the next
                    // call.
                    if (ch == Rs232Characters.NewlineCharacter
            || ch == Rs232Characters.CarriageReturnCharacter)
                    {
                        if (sb.Length > 0)
                        {
                            dataReceived = true;
                        }
                    }
                    else
                    {
                        sb.Append((char)ch);
                    }
                }
        return sb.ToString();
    }
}
