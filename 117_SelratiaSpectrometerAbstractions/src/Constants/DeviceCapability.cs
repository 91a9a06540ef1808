namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;

/// <summary>
/// Capabilities of the device.
/// </summary>
public enum DeviceCapability
{
    /// <summary>
    /// Values are grouped in decades by area and may be stored or compared numerically. Never
    /// renumber existing members, and add new ones with unused values.
    /// </summary>
    MeasureReflectance = 1,
    MeasureTransmission = 2,
    LocalTrigger = 11,
    RemoteTrigger = 12,
    /// <summary>
    /// Kept as a separate value instead of a flag combination; the enum is not marked with the
    /// Flags attribute.
    /// </summary>
    LocalRemoteTrigger = 13,
    DownloadStandard = 21,
    DownloadSample = 22,
    DownloadHistory = 23,
    UploadStandard = 31,
    UploadSample = 32,
    UploadToleranceValue = 33,
    TakeImage = 41,
    UploadQc = 51,
    SupportsProfiling = 71,
    HasFilter = 81,
    InstrumentAutoCalibration = 91,
    DataTransfer = 102,
    RenameGroupFolder = 103,

    /// <summary>
    /// Indicates that the mounted accessory is is using its sensor to measure the surface temperature of the target.
    /// </summary>
    MeasureSurfaceTemperature = 111,
    /// <summary>
    /// Indicates that the mounted accessory is is using its sensor to measure the ambient temperature.
    /// </summary>
    MeasureAmbientTemperature = 112,
    // used by 250_GarleVia
    CanUploadUserDefinedGroupFolder = 121, CanSetUpdateUserGroupFolderName = 122,
    SupportsSampleData = 131, CanUploadSamples = 132, SupportsSingleSampleNaming = 133,
    ProductionStandard = 141,
    // used by 003_KonicaMinoltaCm36xxBase
    Local = 151, ExternalTrigger = 152, Browsing = 153, Matching = 154, PrecisionPathMatching = 155,
    // used by 112_Selvera45G
    DeviceInformation = 161, LastSample = 162, SpectrumData = 163
}
