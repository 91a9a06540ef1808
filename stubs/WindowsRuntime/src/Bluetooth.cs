// Stand-in for the Windows Runtime Bluetooth LE API: the device and its GATT services. No device answers.
using System;
using System.Collections.Generic;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Devices.Bluetooth
{
    public enum BluetoothCacheMode
    {
        Cached = 0,
        Uncached = 1,
    }

    public enum BluetoothConnectionStatus
    {
        Disconnected = 0,
        Connected = 1,
    }

    public sealed class BluetoothLEDevice : IDisposable
    {
        private BluetoothLEDevice() { }

        public DeviceInformation DeviceInformation { get; private set; }
        public BluetoothConnectionStatus ConnectionStatus { get; private set; }

        public event TypedEventHandler<BluetoothLEDevice, object> GattServicesChanged;

        /// <summary>The AQS selector of Bluetooth LE devices.</summary>
        public static string GetDeviceSelector()
        {
            return "System.Devices.Aep.ProtocolId:=\"{bb7bb05e-5972-42b5-94fc-76eaa7084d49}\"";
        }

        /// <summary>No device is present: always answers null.</summary>
        public static IAsyncOperation<BluetoothLEDevice> FromIdAsync(string deviceId)
        {
            // deviceId is ignored and every id gives null, where Windows returns a device for an
            // id that names a present Bluetooth LE device. Since the constructor is private, no
            // BluetoothLEDevice instance is ever made here.
            return new AsyncOperation<BluetoothLEDevice>(null);
        }

        public IAsyncOperation<GenericAttributeProfile.GattDeviceServicesResult> GetGattServicesAsync(BluetoothCacheMode cacheMode)
        {
            return new AsyncOperation<GenericAttributeProfile.GattDeviceServicesResult>(
                new GenericAttributeProfile.GattDeviceServicesResult(GenericAttributeProfile.GattCommunicationStatus.Unreachable, new GenericAttributeProfile.GattDeviceService[0]));
        }

        public void Dispose()
        {
            ConnectionStatus = BluetoothConnectionStatus.Disconnected;
        }
    }
}

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    public enum GattCommunicationStatus
    {
        Success = 0,
        Unreachable = 1,
        ProtocolError = 2,
        AccessDenied = 3,
    }

    public enum GattOpenStatus
    {
        Unspecified = 0,
        Success = 1,
        AlreadyOpened = 2,
        NotFound = 3,
        SharingViolation = 4,
        AccessDenied = 5,
    }

    public enum GattSessionStatus
    {
        Closed = 0,
        Active = 1,
    }

    public enum GattSharingMode
    {
        Unspecified = 0,
        Exclusive = 1,
        SharedReadOnly = 2,
        SharedReadAndWrite = 3,
    }

    [Flags]
    public enum GattCharacteristicProperties : uint
    {
        None = 0,
        Broadcast = 1,
        Read = 2,
        WriteWithoutResponse = 4,
        Write = 8,
        Notify = 16,
        Indicate = 32,
        AuthenticatedSignedWrites = 64,
        ExtendedProperties = 128,
        ReliableWrites = 256,
        WritableAuxiliaries = 512,
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue
    {
        None = 0,
        Notify = 1,
        Indicate = 2,
    }

    public sealed class GattSession
    {
        public GattSessionStatus SessionStatus { get; internal set; }
    }

    public sealed class GattDeviceServicesResult
    {
        internal GattDeviceServicesResult(GattCommunicationStatus status, IReadOnlyList<GattDeviceService> services)
        {
            Status = status;
            Services = services;
        }

        public GattCommunicationStatus Status { get; }
        public IReadOnlyList<GattDeviceService> Services { get; }
    }

    public sealed class GattCharacteristicsResult
    {
        internal GattCharacteristicsResult(GattCommunicationStatus status, IReadOnlyList<GattCharacteristic> characteristics)
        {
            Status = status;
            Characteristics = characteristics;
        }

        public GattCommunicationStatus Status { get; }
        public IReadOnlyList<GattCharacteristic> Characteristics { get; }
    }

    public sealed class GattReadResult
    {
        internal GattReadResult(GattCommunicationStatus status, IBuffer value)
        {
            Status = status;
            Value = value;
        }

        public GattCommunicationStatus Status { get; }
        public IBuffer Value { get; }
    }

    public sealed class GattValueChangedEventArgs
    {
        internal GattValueChangedEventArgs(IBuffer value) { CharacteristicValue = value; }
        public IBuffer CharacteristicValue { get; }
    }

    /// <summary>A service of a device; there is no device, so it reaches nothing.</summary>
    public sealed class GattDeviceService : IDisposable
    {
        internal GattDeviceService(Guid uuid) { Uuid = uuid; }

        public Guid Uuid { get; }
        public GattSession Session { get; } = new GattSession();

        public IAsyncOperation<GattOpenStatus> OpenAsync(GattSharingMode sharingMode)
        {
            // sharingMode is ignored and every open reports NotFound, where Windows opens a
            // service it can reach.
            return new AsyncOperation<GattOpenStatus>(GattOpenStatus.NotFound);
        }

        public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsAsync(BluetoothCacheMode cacheMode)
        {
            return new AsyncOperation<GattCharacteristicsResult>(
                new GattCharacteristicsResult(GattCommunicationStatus.Unreachable, new GattCharacteristic[0]));
        }

        public void Dispose()
        {
            Session.SessionStatus = GattSessionStatus.Closed;
        }
    }

    /// <summary>A characteristic of a service; there is no device, so writes and reads are unreachable.</summary>
    public sealed class GattCharacteristic
    {
        internal GattCharacteristic(Guid uuid, GattCharacteristicProperties properties)
        {
            Uuid = uuid;
            CharacteristicProperties = properties;
        }

        public Guid Uuid { get; }
        public GattCharacteristicProperties CharacteristicProperties { get; }

        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        public IAsyncOperation<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(
            GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
        {
            return new AsyncOperation<GattCommunicationStatus>(GattCommunicationStatus.Unreachable);
        }

        public IAsyncOperation<GattReadResult> ReadValueAsync(BluetoothCacheMode cacheMode)
        {
            return new AsyncOperation<GattReadResult>(new GattReadResult(GattCommunicationStatus.Unreachable, null));
        }

        public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(IBuffer value)
        {
            return new AsyncOperation<GattCommunicationStatus>(GattCommunicationStatus.Unreachable);
        }
    }
}
