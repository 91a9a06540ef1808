/*
 * Declares USB HID device access. It runs raw commands by vendor and product id, checks
 * connection, writes one or many commands, and reads the serial number, the manufacturer or a
 * general response. Each of these calls is bounded by a wait time and a timeout. ContinuousReading
 * takes a cancellation token instead of a timeout and delivers UsbHidResponse values through a
 * callback.
 */
using Selratia.Framework.Usb;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services;

public interface IUsbService
{
    bool RunCommands(int vendorId, int productId, string commands, TimeSpan waitTime, TimeSpan timeOut);
    bool IsConnected(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, TimeSpan timeOut);
    bool Write(UsbHidDeviceId usbHidDeviceId, UsbHidCommand command, TimeSpan waitTime, TimeSpan timeOut);
    bool Write(UsbHidDeviceId usbHidDeviceId, IList<UsbHidCommand> commands, TimeSpan waitTime, TimeSpan timeOut);
    UsbHidResponse ReadSerialNumber(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, TimeSpan timeOut);
    UsbHidResponse ReadManufacturer(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, TimeSpan timeOut);
    UsbHidResponse Read(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, TimeSpan timeOut);
    void ContinuousReading(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, System.Threading.CancellationToken cancellationToken, Action<UsbHidResponse> onResponse);
}
