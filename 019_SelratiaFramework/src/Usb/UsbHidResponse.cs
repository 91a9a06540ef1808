namespace Selratia.Framework.Usb;

/// <summary>
/// Outcome of a read from a USB HID device: whether it worked, the bytes read and a status text.
/// </summary>
public class UsbHidResponse
{
    public UsbHidResponse(bool success, byte[] data, string message)
    {
        Success = success;
        Data = data ?? [];
        Message = message;
    }

    public bool Success { get; }

    public byte[] Data { get; }

    public string Message { get; }

    public override string ToString() => $"{(Success ? "OK" : "Failed")}: {Message} [{BitConverter.ToString(Data)}]";
}
