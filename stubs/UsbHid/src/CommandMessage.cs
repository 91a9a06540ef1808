// Stand-in for UsbHid's CommandMessage (USB HID device library that no registry serves).
namespace UsbHid.USB.Classes.Messaging
{
    /// <summary>An output report: report id and the first <c>length</c> bytes of the data.</summary>
    public class CommandMessage
    {
        public CommandMessage(byte reportId, byte[] data, int length)
        {
            this.ReportId = reportId;
            this.MessageData = new byte[length];
            Array.Copy(data, this.MessageData, Math.Min(length, data.Length));
        }

        public byte ReportId { get; }

        public byte[] MessageData { get; }
    }
}
