/*
 * Sends commands to a USB HID device found by vendor and product id, and reads serial number,
 * manufacturer and data reports from it. Each public operation goes through GetDevice, which takes
 * the first matching device, opens it and polls until it reports connected and open. A
 * CancellationTokenSource built from timeOut limits that polling. Most operations turn exceptions
 * into a false or error result and log them. IsConnected, RunCommand and GetDevice log and rethrow
 * instead. ContinuousReading starts a background loop that passes each successful read to a
 * callback until the token is cancelled.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Usb;
using Selratia.Localization.Abstractions;
using HidLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.Usb
{
    public class UsbService : IUsbService
    {
        private readonly IColibriLoggerSingleton logger;
        public UsbService(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
        }

        public bool RunCommands(int vendorId, int productId, string commands, TimeSpan waitTime, TimeSpan timeOut)
        {
            try
            {
                // Any exception from this check, from command construction or from Write ends in
                // the catch below, which returns false.
                Check.ArgumentNullCheck(commands, nameof(commands), nameof(RunCommands));

                logger.Debug($"Running Usb Commands with Usb Settings VendorId: {vendorId}, ProductId: {productId}");
                UsbHidDeviceId usbHidDeviceId = new UsbHidDeviceId(vendorId, productId);

                // Each ';'-separated segment becomes one UsbHidCommand. A trailing or doubled ';'
                // also yields an empty segment that is passed on.
                string[] commandArray = commands.Split(';');
                List<UsbHidCommand> list = new List<UsbHidCommand>();

                foreach (string s in commandArray)
                {
                    UsbHidCommand usbHidCommand = new UsbHidCommand(s);

                    list.Add(usbHidCommand);
                }

                return Write(usbHidDeviceId, list, waitTime, timeOut);
            }
            catch (Exception ex)
            {
                logger.ErrorFormat(
                    "Error running USB command on device with vendorId '{0}' and productId '{1}' and command '{2}'. Error: '{3}'.",
                    vendorId, productId, commands, ex);

                return false;
            }
        }

        public bool IsConnected(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, TimeSpan timeOut)
        {
            try
            {
                // Takes the first enumerated match without opening it, so the answer is that
                // device's own IsConnected flag.
                IHidDevice? hidDevice = HidDevices.Enumerate(usbHidDeviceId.VendorId, usbHidDeviceId.ProductId)
                                                .FirstOrDefault();
                if (hidDevice == null)
                {
                    logger.DebugFormat("Could not find any device for ID '{0}'.", usbHidDeviceId);
                    return false;
                }

                return hidDevice.IsConnected;
            }
            catch (Exception ex)
            {
                logger.WarnFormat("Exception occured while looking for USB device '{0}'. Error: '{1}'.", usbHidDeviceId, ex);
                throw;
            }
        }

        public bool Write(UsbHidDeviceId usbHidDevice, UsbHidCommand command, TimeSpan waitTime, TimeSpan timeOut)
        {
            return Write(usbHidDevice, new List<UsbHidCommand>() {command}, waitTime, timeOut);
        }

        public bool Write(UsbHidDeviceId usbHidDevice, IList<UsbHidCommand> commands, TimeSpan waitTime, TimeSpan timeOut)
        {
            using CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(timeOut);
            try
            {
                IHidDevice? hidDevice = GetDevice(usbHidDevice, waitTime, cancellationTokenSource.Token);

                if (hidDevice == null)
                {
                    return false;
                }

                bool result = true;

                foreach (UsbHidCommand usbHidCommand in commands)
                {
                    // The &= keeps sending the remaining commands after one returns false, and the
                    // overall result is false if any write failed. An exception rethrown by
                    // RunCommand skips the rest of the commands and returns false through the
                    // catch.
                    result &= RunCommand(hidDevice, usbHidCommand, timeOut);
                }

                return result;
            }
            catch (Exception exception)
            {
                logger.ErrorFormat("RunCommand failed for Device '{0}'. Error: '{1}'.", usbHidDevice, exception);
                return false;
            }
        }

        public UsbHidResponse ReadSerialNumber(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, TimeSpan timeOut)
        {
            using var cancellationTokenSource = new CancellationTokenSource(timeOut);
            try
            {
                IHidDevice? hidDevice = GetDevice(usbHidDeviceId, waitTime, cancellationTokenSource.Token);

                if (hidDevice == null)
                {
                    return new UsbHidResponse(false, Array.Empty<byte>(), LiteralsResx.NOT_CONNECTED);
                }

                bool result = hidDevice.ReadSerialNumber(out byte[] data);

                // The first argument is true whenever the device was found. Whether the read
                // itself succeeded shows only in the Success or ERROR message.
                return new UsbHidResponse(true, data, result ? LiteralsResx.Success : LiteralsResx.ERROR);
            }
            catch (Exception exception)
            {
                logger.ErrorFormat("RunCommand failed for Device '{0}'. Error: '{1}'.", usbHidDeviceId, exception);
                return new UsbHidResponse(false, Array.Empty<byte>(), LiteralsResx.ERROR);
            }
        }

        public UsbHidResponse ReadManufacturer(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, TimeSpan timeOut)
        {
            using var cancellationTokenSource = new CancellationTokenSource(timeOut);
            try
            {
                IHidDevice? hidDevice = GetDevice(usbHidDeviceId, waitTime, cancellationTokenSource.Token);

                if (hidDevice == null)
                {
                    return new UsbHidResponse(false, Array.Empty<byte>(), LiteralsResx.NOT_CONNECTED);
                }

                bool result = hidDevice.ReadManufacturer(out byte[] data);

                return new UsbHidResponse(true, data, result ? LiteralsResx.Success : LiteralsResx.ERROR);
            }
            catch (Exception exception)
            {
                logger.ErrorFormat("RunCommand failed for Device '{0}'. Error: '{1}'.", usbHidDeviceId, exception);
                return new UsbHidResponse(false, Array.Empty<byte>(), LiteralsResx.ERROR);
            }
        }

        public UsbHidResponse Read(UsbHidDeviceId usbHidDevice, TimeSpan waitTime, TimeSpan timeOut)
        {
            using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(timeOut))
            {
                try
                {
                    IHidDevice? hidDevice = GetDevice(usbHidDevice, waitTime, cancellationTokenSource.Token);

                    if (hidDevice == null)
                    {
                        return new UsbHidResponse(false, Array.Empty<byte>(), LiteralsResx.NOT_CONNECTED);
                    }

                    // The serial-number result is discarded. Only the data and status from the
                    // following Read are returned.
                    hidDevice.ReadSerialNumber(out _);

                    HidDeviceData hidDeviceData = hidDevice.Read();

                    return new UsbHidResponse(true, hidDeviceData.Data, hidDeviceData.Status.ToString());
                }
                catch (Exception exception)
                {
                    logger.ErrorFormat("RunCommand failed for Device '{0}'. Error: '{1}'.", usbHidDevice, exception);
                    return new UsbHidResponse(false, new byte[0], LiteralsResx.ERROR);
                }
            }
        }
        public void ContinuousReading(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, CancellationToken cancellationToken, Action<UsbHidResponse> onResponse)
        {
            try
            {
                // The loop runs fire-and-forget, so this method returns at once and onResponse is
                // called on a thread-pool thread. The outer catches only cover starting the task.
                Task.Run(async () =>
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            // waitTime serves three purposes here: the pause between iterations,
                            // the polling interval inside GetDevice, and the millisecond timeout
                            // of ReadAsync.
                            await Task.Delay(waitTime, cancellationToken).ConfigureAwait(false);

                            IHidDevice? hidDevice = GetDevice(usbHidDeviceId, waitTime, cancellationToken);
                            if (hidDevice == null)
                            {
                                logger.DebugFormat("Device '{0}' is not connected.", usbHidDeviceId);
                                // A missing device does not end the loop. It is looked up again
                                // after the next delay.
                                continue;
                            }

                            HidDeviceData hidDeviceData = await hidDevice.ReadAsync((int)waitTime.TotalMilliseconds).ConfigureAwait(false);

                            if (hidDeviceData != null
                                && hidDeviceData.Status == HidDeviceData.ReadStatus.Success)
                            {
                                onResponse(new UsbHidResponse(true, hidDeviceData.Data, hidDeviceData.Status.ToString()));
                            }
                            else
                            {
                                logger.DebugFormat("Could not read data from device '{0}', reason: '{1}'.", usbHidDeviceId, hidDeviceData?.Status);
                            }

                            if (cancellationToken.IsCancellationRequested)
                            {
                                logger.DebugFormat("Cancellation while listening to device '{0}'.", usbHidDeviceId);
                            }
                            else
                            {
                                // Without cancellation the loop goes on. On cancellation, or after
                                // either catch, execution reaches the break. Any exception,
                                // including one thrown by onResponse, therefore stops listening
                                // for good.
                                continue;
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            logger.DebugFormat("Cancellation while listening to device '{0}'.", usbHidDeviceId);
                        }
                        catch (Exception e)
                        {
                            logger.ErrorFormat("Cancellation while listening to device '{0}'. Error: '{1}'.", usbHidDeviceId, e);
                        }

                        break;
                    }
                }, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                logger.DebugFormat("Cancellation while listening to device '{0}'.", usbHidDeviceId);
            }
            catch (Exception exception)
            {
                logger.ErrorFormat("ContinuousReading failed for Device '{0}'. Error: '{1}'.", usbHidDeviceId, exception);
            }
        }


        private bool RunCommand(IHidDevice hidDevice, UsbHidCommand command, TimeSpan timeOut)
        {
            try
            {
                logger.Debug($"Running USB command '{BitConverter.ToString(command.Data)}'.");
                // The write is attempted first, then the thread blocks for the command's Interval
                // whatever the result, which spaces out consecutive commands.
                bool result = hidDevice.Write(command.Data, (int)timeOut.TotalMilliseconds);
                logger.Debug($"Wait interval '{command.Interval}'.");
                Thread.Sleep(command.Interval);

                return result;
            }
            catch (Exception exception)
            {
                logger.Warn("Exception occured while sending command to USB device.", exception);
                throw;
            }
        }

        private IHidDevice? GetDevice(UsbHidDeviceId usbHidDeviceId, TimeSpan waitTime, CancellationToken cancellationToken)
        {
            try
            {
                // Only the first matching device is used. No device returns null at once, without
                // waiting for one to appear.
                IHidDevice? hidDevice = HidDevices.Enumerate(usbHidDeviceId.VendorId, usbHidDeviceId.ProductId).FirstOrDefault();
                if (hidDevice == null)
                {
                    logger.DebugFormat("Could not find any device for ID '{0}'.", usbHidDeviceId);
                    return null;
                }
                hidDevice.OpenDevice();

                // Cancellation is checked only between sleeps, so the wait can run past timeOut by
                // up to one waitTime. Once cancelled, the method returns null instead of throwing.
                while (!cancellationToken.IsCancellationRequested)
                {
                    if (hidDevice.IsConnected && hidDevice.IsOpen)
                    {
                        return hidDevice;
                    }

                    logger.DebugFormat("Waiting for device '{0}'. Is connected? '{1}'.  Is open? '{2}'.", usbHidDeviceId, hidDevice.IsConnected, hidDevice.IsOpen);
                    Thread.Sleep(waitTime);
                }

                logger.DebugFormat("Cancellation requested while looking for USB device '{0}'.", usbHidDeviceId);
                return null;

            }
            catch (Exception exception)
            {
                logger.WarnFormat("Exception occured while looking for USB device '{0}'. Error: '{1}'.", usbHidDeviceId, exception);
                throw;
            }
        }
    }
}
