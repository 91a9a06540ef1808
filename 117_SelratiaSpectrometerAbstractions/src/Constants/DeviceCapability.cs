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
    DeviceInformation = 161, LastSample = 162, SpectrumData = 163,
    // used by 126_AlraLioCi6xBase
    SETTINGS = 171, LOCAL_MENU = 172, AUTO_CALIBRATION = 173, STDREF_DATA_CAPACITY = 174,
    UPLOADSTDREF = 175, DOWNLOADSTDREF = 176, DOWNLOADSMPL = 177, DOWNLOADMEASSMPL = 178,
    // used by 052_AlraLioCi7xxxBase
    Calibrating = 181, SpectrumTransferToLmx = 182, IlluminantChange = 183, LocalTriggering = 184,
    StartApplicationSampleName = 185,
    // used by 128_QuaveNor
    AVERAGE_MEASUREMENTS = 191, RETRIEVE_PRESET_SPECTRUMCONDITIONS = 192, SAVE_PRESET_SPECTRUMCONDITIONS = 193,
    SAVE_CALIBRATION = 194, LOCAL_TRIGGER = 195, UPLOAD_TARGETS = 196, UPLOAD_SAVELOCATION = 197,
    DOWNLOAD_SAMPLES = 198, DOWNLOAD_HISTORY = 199, DOWNLOAD_TARGETS = 200,
    // used by 181_GalreNo
    SetNames = 201, MultipleTargetUpload = 202, ClearDevice = 203, MaxSamples = 204,
    DownloadSampleOverWhiteSpectrumAndTristimulusValuesOnly = 205, MaxTargets = 206, FolderHierarchy = 207,
    RenameFolder = 208,
    // used by 220_QuaveNor12M3
    CanDownloadMeasurements = 211, IsSyncronousMeasurement = 212, SupportsReflectance = 213,
    // used by 224_MireMex
    MEAS_CONDITIONS = 221, TARGET = 222, CALIBRATE = 223, TOLERANCE = 224, DOWNLOAD_ALL = 225,
    UPLOAD_STANDARD = 226, DOWNLOAD_STANDARD = 227,
    // used by 085_TelvaVan
    Spectrum = 231, GetSamples = 232, SpectrumIllumAbs = 233, SpectrumIllumRel = 234, CanRenameGroupFolder = 235,
    // used by 064_VeldeVan
    SupportsCalibrationData = 241, SupportsGroupFolderImport = 242,
    // used by 171_VelleVik
    HasAbsoluteWhite = 251, HasBatteryCheck = 252, HasLockingMode = 253,
    // used by 121_Myiro1
    SendSample = 261, LoadTargets = 262, LoadSamples = 263,
    // used by 062_MelreNix
    CALIBRATION = 271, MAX_MULTI_MEASUREMENT_AVERAGES = 272, MEASURING_MODE_APP_TRIGGERED = 273, MEASURING_MODE_SELF_TRIGGERED = 274, MEASURING_MODE_TRANSFER = 275, SAMPLE_TYPE_DEVICE_SAMPLE = 276, SAMPLE_TYPE_MEASUREMENT_HISTORY = 277, SAMPLE_TYPE_STANDARD = 278, SAMPLE_TYPE_TARGET_SAMPLE = 279, UPLOAD_SAMPLE_TYPE_STANDARD = 280,
    // used by 249_KonicaMinoltaCm26xxBase
    Measure = 281, RenameFolders = 282, DownloadFolders = 283, UploadGroups = 284, UploadSamples = 285,
    UploadStandards = 286, DownloadStandards = 287, ReceiveGroups = 288, UploadDeleteStandards = 289,
    // used by 191_SelreRelMsezCfezBase
    SupportMeasureReflectance = 291, SupportHistory = 292, SupportMultipleSampleAfterOneMeasurement = 293, SupportDownload = 294, SupportDownloadHistory = 295, SupportDownloadSamples = 296, SupportDownloadStandards = 297, SupportUploadStandards = 298, SupportUploadSamples = 299, SupportUploadHistory = 300,
    // used by 119_AlraLioCi4200
    ColibriInDeviceSampleStorage = 311, GetSampleGroups = 312, MaximumMeasurementLimit = 313,
    // used by 246_AlraLioEXact
    ReflectSampleFilter = 321, TargetsFolderDownload = 322, SampleDownload = 323, NamedTargetsDownload = 324,
    SampleFolderDownload = 325, StandardDownload = 326, NamedSamplesDownload = 327,
    // used by 055_AlraLioMA68
    DeviceStatusStreamSupport = 341, WindowsUsbPortDetectionSupport = 342, DeviceHistorySupport = 343, DeviceStandardSampleSupport = 344, DeviceMeasurementConditionsSupport = 345,
    // used by 133_ZalleNia
    UploadStandardsAndUserColor = 351, GroupsOnDevice = 352, PartialTargetsDownload = 353, MakeNamesUnique = 354, SamplesDownload = 355, History = 356, TargetsDownload = 357,
    // used by 147_TordeTro
    Drift = 361, RenameGroup = 362, ClearGroup = 363, DownloadBatch = 364, UploadCalibration = 365, UploadVerificationSample = 366,
    // used by 223_FennoVan
    AdjustableObserver = 371, AdjustableWavelength = 372, AdjustableWavelengthInterval = 373, SetCertificameColorSet = 374, ReadBuildInSamples = 375,
    // used by 240_NixSpectro2
    CanStoreModels = 381,
    // used by 222_KonicaMinoltaCM25d
    ClearAfterDownloadSample = 391, ClearAfterDownloadStandard = 392, ClearBeforeUploadStandard = 393, DeleteAllSamples = 394,
    // used by 184_KonicaMinoltaCM25cG
    Corrupted = 401, CreateGroup = 402, DeleteGroup = 403,
    // used by 029_KonicaMinoltaCmM6
    StandardDevPositions = 411, MaxNumberOfStandardDev = 412, IsOpenSphere = 413, SpectrumsPerSample = 414
}
