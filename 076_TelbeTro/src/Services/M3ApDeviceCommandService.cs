/*
 * Turns raw bytes received from the device into typed results. TryGetHeader and
 * TryGetParameterType only look at the header and the first field after it, and return null when
 * the buffer is too short. Every other method takes the full message bytes, builds the parameter
 * class that matches the expected reply, and returns selected fields of it, so the caller must
 * already know which kind of reply the bytes hold. The parameter type returned by
 * TryGetParameterType is one way to learn that before choosing a getter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Selratia.Spectrometer.Abstractions.Constants;
using TelbeTro.Interfaces;
using TelbeTro.Tuples;

namespace TelbeTro.Services;

[ExcludeFromCodeCoverage] // Justification: "Private Interface"
public static class M3ApDeviceCommandService
{
    /// <summary>
    /// Returns null instead of throwing when the buffer is shorter than HeaderLength (3 + 2 = 5
    /// bytes); a 1-byte ACK or NAK therefore yields null.
    /// </summary>
    public static IMsgHeader TryGetHeader(byte[] allMessageBytes)
    {
        // ACK/NAK response has only 1 byte.
        if (allMessageBytes == null || allMessageBytes.Length < M3ApConstants.HeaderLength)
        {
            return null;
        }

        return new M3ApMsgHeader(allMessageBytes);
    }

    /// <summary>
    /// Uses &lt;= rather than the &lt; in TryGetHeader, because the type id must start after the
    /// header. A buffer of exactly 5 bytes yields a header but no parameter type.
    /// </summary>
    public static M3ApParameterType TryGetParameterType(byte[] allMessageBytes)
    {
        // ACK/NAK response has only 1 byte.
        if (allMessageBytes == null || allMessageBytes.Length <= M3ApConstants.HeaderLength)
        {
            return null;
        }

        // The whole message is decoded as ASCII so that text index i lines up with byte offset 5.
        var text = Encoding.ASCII.GetString(allMessageBytes);
        var i = M3ApConstants.HeaderLength;
        // LiteralItem reads from position i and takes i by reference, so i can move past the item
        // it reads.
        var id = M3ApCommandParser.LiteralItem(text, ref i);

        // The resulting parameter type can be null, either from the length guard above or from
        // whatever FromId returns for an unknown id.
        var parameterType = M3ApParameterType.FromId(id);
        return parameterType;
    }

    public static M3ApSensorIdentification GetSensorIdentification(byte[] bytes)
    {
        var parameter = new CapabilityM3ApParameter(bytes);
        return new M3ApSensorIdentification(
            parameter.FlavorId,
            parameter.SensorName,
            parameter.FirmwareVersion,
            parameter.SerialNumber);
    }

    public static string UsbControllerFirmwareVersion(byte[] bytes)
    {
        var parameter = new CapabilityM3ApParameter(bytes);
        return parameter.UsbFirmwareVersion;
    }

    public static SpectralRangeCapability SpectralDataRange(byte[] bytes)
    {
        var parameter = new CapabilityM3ApParameter(bytes);
        return new SpectralRangeCapability(parameter.LowWl, parameter.HiWl, parameter.SpectralPoints, parameter.Interval);
    }

    public static M3ApInstrumentTypeCapability GetInstrumentType(byte[] bytes)
    {
        var parameter = new CapabilityM3ApParameter(bytes);
        return new M3ApInstrumentTypeCapability(parameter.SerialNumber, parameter.InstrumentFlavor, parameter.InstrumentType);
    }

    public static M3ApMeasurement GetMeasurement(byte[] bytes, SpectrumFormat spectrumFormat)
    {
        var parameter = new PhotometricDataM3ApParameter(bytes, spectrumFormat);
        return new M3ApMeasurement(parameter.Errors, parameter.Data);
    }

    /// <summary>
    /// Returns true only for RemoteModeActive; every other remote-mode value maps to false.
    /// </summary>
    public static bool GetIsRemoteMode(byte[] bytes)
    {
        var parameter = new RemoteModeM3ApParameter(bytes);
        return parameter.RemoteMode == M3ApRemoteModeType.RemoteModeActive;
    }

    public static MeasurementErrorStatusList GetCalibrationStatus(byte[] bytes)
    {
        var parameter = new StandardizationM3ApParameter(bytes);
        return new MeasurementErrorStatusList(parameter.Errors);
    }

    public static M3ApInstrumentStatus GetInstrumentStatus(byte[] bytes)
    {
        var parameter = new DiagnosticDataM3ApParameter(bytes);
        return parameter.Status;
    }

    /// <summary>
    /// The same spectrumFormat value is passed to the parameter parser; GetMeasurement and
    /// GetDatalogRecord also take one.
    /// </summary>
    public static M3ApProductSetup GetProductSetup(byte[] bytes, SpectrumFormat spectrumFormat)
    {
        var parameter = new ProductSetupM3ApParameter(bytes, spectrumFormat);
        return parameter.ProductSetup;
    }

    public static M3ApDatalogRecord GetDatalogRecord(byte[] bytes, SpectrumFormat spectrumFormat)
    {
        var parameter = new DatalogRecordM3ApParameter(bytes, spectrumFormat);
        return parameter.DatalogRecord;
    }

    public static M3ApButtonType GetPressedButton(byte[] bytes)
    {
        var parameter = new ButtonPressM3ApParameter(bytes);
        return parameter.M3ApButton;
    }
}
