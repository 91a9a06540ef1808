/*
 * Wraps a device service connection so that each property read, property write, message and
 * connection call is logged with its arguments and result. Each wrapper calls the public
 * connection field through a null-conditional call. While no connection is assigned, reads yield
 * "error" or false and the other calls only log. HardwareVersion and EnsureUsLocalSettings are
 * built on GetProperty and SetProperty: the first caches a parsed integer, and the second writes
 * "en-US" only when the current locale differs. The nested constant class supplies the strings
 * passed to these calls.
 */
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using System.Text;
using TDServiceConnection = Zalterix.ZalterixDeviceService.TDServiceConnection;

namespace ZalterixCommon;

public class ZalterixSdkHelper
{
    private readonly ISpectrometerLogger _logger;
    /// <summary>
    /// Can be null at any time; every member below checks for null before using it, so a missing
    /// connection never throws here.
    /// </summary>
    public TDServiceConnection ZalterixConnection; // not readonly because it may be reset by an app
    /// <summary>
    /// Backing value for HardwareVersion; null means not yet read, or the last read did not parse
    /// as an integer.
    /// </summary>
    private int? hardwareVersion;

    public ZalterixSdkHelper(ISpectrometerLogger logger)
    {
        _logger = logger;
    }

    #region Wrapper to interface with the SDK

    public string GetProperty(string name) {
        // Gives "error" both when no connection is assigned and when the service returns null, so
        // callers cannot tell these cases from a device that really replies "error".
        var returnedValue = ZalterixConnection?.GetProperty(name) ?? "error";
        _logger.LogInformation(new StringBuilder("GetProperty: ")
        .Append($"Name={name}")
        .Append($";ReturnValue={returnedValue}")
        .ToString());
        return returnedValue;
    }

    public void SetProperty(string name, string data) {
        // The result is only logged, so callers have no way to learn whether the write succeeded.
        var o = ZalterixConnection?.SetProperty(name, data) ?? "error";
        // Only the value for the WiFi password property is masked; every other value, including
        // other network settings, is written to the log as given.
        var loggedData = name == ZalterixCommands.DeviceWiFiPassword ? "***" : data;
        _logger.LogInformation(new StringBuilder("SetProperty: ")
        .Append($"Name={name}")
        .Append($";Data={loggedData}")
        .Append($";ReturnValue={o}")
        .ToString());
    }

    public void SendMessage(string type, string name, string data) {
        // Logging happens before the send, so an entry is written even when no connection exists
        // and nothing is sent; the data is never masked.
        _logger.LogInformation(new StringBuilder("SendMessage: ")
        .Append($"Type={type}")
        .Append($";Name={name}")
        .Append($";Data={data}")
        .ToString());
        ZalterixConnection?.SendMessage(type, name, data);
    }
    
    public string GetValues(string valueName) {
        var returnedValue = ZalterixConnection?.GetValues(valueName) ?? "error";
        _logger.LogInformation(new StringBuilder("GetValues: ")
        .Append($"ValueName={valueName}")
        .Append($";ReturnValue={returnedValue}")
        .ToString());
        return returnedValue;
    }

    #endregion

    #region Static commands

    /// <summary>
    /// Holds the property names, message names and option values passed as strings to the wrappers
    /// above.
    /// </summary>
    public static class ZalterixCommands
    {
        public const string SerialNumber = "SerialNumber";
        public const string DeviceType = "DeviceType";
        public const string FirmwareVersion = "FirmwareVersion"; // not documented
        public const string SampleRemission = "SampleRemission";
        public const string SendMessage = "SendMessage";
        public const string StartSample = "StartSample";
        public const string StartCalibration = "StartCalibration";
        public const string WhiteReferenceAuto = "AUTO";
        public const string MeasurementMode = "MeasurementMode";
        public const string RemissionMode = "Remission";
        public const string WhiteReference = "WhiteReference";
        public const string PolarizationFilter = "PolarizationFilter";
        public const string PolarizationFilterOn = "ON";
        public const string PolarizationFilterOff = "OFF";
        public const string MeasurementCondition = "MeasurementCondition";
        public const string MeasurementConditionM0 = "M0";
        public const string MeasurementConditionM1 = "M1";
        public const string MeasurementConditionM2 = "M2";
        public const string MeasurementConditionM3 = "M3";
        public const string WiFiAutoSearch = "WiFiAutoSearch";
        public const string DeviceWiFiEnable = "DeviceWiFiEnable"; // (Enables the WiFi network)
        public const string DeviceWiFiPassword = "DeviceWiFiPassword"; // (Wifi password to use)
        public const string DeviceWiFiSecurityMode = "DeviceWiFiSecurityMode"; // (WiFi encryption mode, open, WEP, WPA, WPA2 PSK, etc.)
        public const string WiFiSsid = "WiFiSSID"; // (WiFi network to connect to)
        public const string DeviceWiFiNetMask = "DeviceWiFiNetMask"; //(Wifi network mask)
        public const string DeviceIpAddress = "DeviceIPAddress"; // (Device IP)
        public const string DeviceWiFiDhcp = "DeviceWiFiDHCP"; // (Specifies if WiFI obtains the IP address via DHCP)
        public const string DeviceWiFiNetworkType = "DeviceWiFiNetworkType";
        public const string WiFiIsConnected = "WiFiIsConnected";
        public const string WifiIpAddress = "WifiIPAddress"; // IP of the wifi network
        public const string ScanSampleRemission = "ScanSampleRemission"; // Same as "SampleRemission" but starts a scan-measurement
        public const string ScanMode = "SCAN";
        public const string HardwareVersion = "HardwareVersion";
        public const string DeviceWiFiInstalled = "DeviceWiFiInstalled";
        public const string ServiceLocale = "ServiceLocale";
    }
    #endregion


    #region Manual commands

    public string GetSerialNumber()
    {
        return GetProperty(ZalterixCommands.SerialNumber);
    }

    public bool Connected
    {
        get
        {
            // Reports false when no connection object is assigned, the same as a disconnected
            // device.
            var value = ZalterixConnection?.Connected ?? false;
            _logger.LogInformation(new StringBuilder("Connected: ").Append(value).ToString());
            return value;
        }
    }

    public void Disconnect()
    {
        // The service reply is logged and dropped, so Disconnect gives callers no feedback.
        var returnedValue = ZalterixConnection?.Disconnect() ?? "error";
        _logger.LogInformation(new StringBuilder("Disconnect: ").Append(returnedValue).ToString());
    } 

    public bool OpenTcpIpConnection(string host, int port)
    {
        // False covers both a failed open and a missing connection object.
        var returnedValue = ZalterixConnection?.OpenTCPIPConnection(host, port) ?? false;
        _logger.LogInformation(new StringBuilder("OpenTCPIPConnection: ")
            .Append($"Host={host}")
            .Append($";Port={port}")
            .Append($";ReturnValue={returnedValue}")
            .ToString());
        return returnedValue;
    }

    public void CloseTcpIpConnection()
    {
        var returnedValue = ZalterixConnection?.CloseTCPIPConnection() ?? false;
        _logger.LogInformation(new StringBuilder("CloseTCPIPConnection: ").Append(returnedValue).ToString());
    }

    public bool UsbConnected
    {
        get
        {
            var value = ZalterixConnection?.USBConnected ?? false;
            _logger.LogInformation(new StringBuilder("USBConnected: ").Append(value).ToString());
            return value;
        }
    }

    public void Connect(string name)
    {
        // Without a fallback this is null when no connection exists, and the interpolation then
        // logs an empty ReturnValue.
        var returnedValue = ZalterixConnection?.Connect(name);
        _logger.LogInformation(new StringBuilder("Connect: ")
            .Append($"Name={name}")
            .Append($";ReturnValue={returnedValue}")
            .ToString());
    }

    public void Init(string name)
    {
        var returnedValue = ZalterixConnection?.Init(name) ?? "error";
        _logger.LogInformation(new StringBuilder("Init: ")
            .Append($"Name={name}")
            .Append($";ReturnValue={returnedValue}")
            .ToString());
    }

    /// <summary>
    /// Cached after the first successful parse and never refreshed, even when ZalterixConnection is
    /// replaced; assign null through the setter to force a new read.
    /// </summary>
    public int? HardwareVersion
    {
        get
        {
            if (hardwareVersion == null)
            {
                try
                {
                    // Any non-numeric reply, such as the "error" fallback, leaves the cache null
                    // so the next get asks the device again. A reply of "3" is cached as 3 and not
                    // read again.
                    if (int.TryParse(GetProperty("HardwareVersion"), out int x))
                    {
                        hardwareVersion = x;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the connection are logged and swallowed; the getter then
                    // returns null and retries on the next access.
                    _logger.LogError(ex, "Exception");
                }
            }
            return hardwareVersion;
        }
        set
        {
            hardwareVersion = value;
        }
    }

    /// <summary>
    /// Usually if a device is in a non-english culture, message TD-8510 No such measurement file !!!! will be displayed. 
    /// </summary>
    public void EnsureUsLocalSettings()
    {
        try
        {
            const string newCulture = "en-US";
            // The comparison is exact and case-sensitive, so a reply of "en-us" still leads to a
            // write.
            var current = GetProperty(ZalterixCommands.ServiceLocale) ?? "";
            if (current == newCulture)
            {
                return;
            }
            // Also runs when no connection exists, because GetProperty then returns "error". The
            // write is then skipped by SetProperty and only logged.
            SetProperty(ZalterixCommands.ServiceLocale, newCulture);
        }
        catch (Exception ex)
        {
            // Failures are logged and not rethrown, so callers continue even if the locale could
            // not be set.
            _logger.LogError("Could not ensure the locale of the windows service.", ex);
        }
    }

    #endregion
} 
