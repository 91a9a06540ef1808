/*
 * Holds two fixed USB HID vendor and product ID pairs for recognizing devices.
 */
using Selratia.Framework.Usb;

namespace SelreRelMsezCfezBase;

public static class SelreRelMsezCfezConstants
{
    public static readonly UsbHidDeviceId MiniScanEzDeviceId = new(VendorId: 0x1D89, ProductId: 0x3DA5);
    /// <summary>
    /// Same vendor ID as above, so only the product ID tells these apart.
    /// </summary>
    public static readonly UsbHidDeviceId ColorFlexEzDeviceId = new(VendorId: 0x1D89, ProductId: 0x5AA5);
}
