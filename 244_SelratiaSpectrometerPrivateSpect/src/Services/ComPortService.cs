/*
 * Lists serial port names in default string order, so "COM10" comes before "COM2". When no ports
 * exist, the flag chooses between returning an empty array and returning the single entry "COM1:".
 */
using System.IO.Ports;

namespace Selratia.Spectrometer.Private.SpectroSerialPort.Services;

public class ComPortService
{
    public static string[] GetComPortsAsStrings(bool comboBoxCanBeEmpty = false)
    {
        var comPortStrings = SerialPort.GetPortNames().OrderBy(s => s).ToArray();
        if (comPortStrings.Length == 0)
        {
            if (comboBoxCanBeEmpty)
            {
                return comPortStrings;
            }

            comPortStrings = ["COM1:"];
        }

        return comPortStrings;
    }
}
