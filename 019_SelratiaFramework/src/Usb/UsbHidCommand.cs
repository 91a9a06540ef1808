using System.Globalization;

namespace Selratia.Framework.Usb;

/// <summary>
/// One report written to a USB HID device, parsed from its text form: the bytes as hexadecimal
/// pairs (an optional "0x" prefix; separated by spaces, commas or dashes), optionally followed by
/// ":" and the milliseconds to wait after the write, e.g. "0x00 0x1B 0x40:200". An empty text gives
/// an empty report and no wait.
/// </summary>
public class UsbHidCommand
{
    public UsbHidCommand(string command)
    {
        var text = command?.Trim() ?? string.Empty;
        var interval = 0;
        var colon = text.LastIndexOf(':');
        if (colon >= 0)
        {
            var intervalText = text.Substring(colon + 1).Trim();
            if (!int.TryParse(intervalText, NumberStyles.Integer, CultureInfo.InvariantCulture, out interval) || interval < 0)
            {
                throw new FormatException($"Invalid wait interval '{intervalText}' in USB command '{command}'.");
            }

            text = text.Substring(0, colon);
        }

        var data = new List<byte>();
        foreach (var part in text.Split([' ', ',', '-', '\t'], StringSplitOptions.RemoveEmptyEntries))
        {
            var hex = part.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? part.Substring(2) : part;
            if (hex.Length == 0 || hex.Length > 2 ||
                !byte.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
            {
                throw new FormatException($"Invalid byte '{part}' in USB command '{command}'.");
            }

            data.Add(value);
        }

        Data = data.ToArray();
        Interval = interval;
    }

    /// <summary>
    /// The report bytes written to the device.
    /// </summary>
    public byte[] Data { get; }

    /// <summary>
    /// Milliseconds to wait after the write.
    /// </summary>
    public int Interval { get; }

    public override string ToString() => BitConverter.ToString(Data) + (Interval > 0 ? ":" + Interval : string.Empty);
}
