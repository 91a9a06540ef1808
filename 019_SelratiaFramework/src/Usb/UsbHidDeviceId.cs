namespace Selratia.Framework.Usb;

/// <summary>
/// Identifies a USB HID device by its vendor and product id.
/// </summary>
public record UsbHidDeviceId(int VendorId, int ProductId);
