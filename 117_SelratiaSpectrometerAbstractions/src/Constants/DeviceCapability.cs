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
    // The names below were added for the drivers of other versions (see each "used by" mark).
    // Where a driver uses a name for one of the capabilities above (how it reports it, and what
    // its DownloadSamples/UploadSamples do for it), the name is an alias of that member, so a
    // screen that asks for the member above finds the capability under every spelling. Names
    // with a meaning of their own keep their own values; so do SampleDownload (the AlraLio eXact
    // driver reports it beside SampleFolderDownload), ExternalTrigger (the Konica Minolta CM-36xx
    // base reports it beside Local) and UploadSamples (the Konica Minolta CM-26xx base downloads
    // samples with it, while screens upload standards with it).
    CanUploadUserDefinedGroupFolder = 121, CanSetUpdateUserGroupFolderName = 122,
    SupportsSampleData = 131, CanUploadSamples = UploadSample, SupportsSingleSampleNaming = 133,
    ProductionStandard = 141,
    Local = LocalTrigger, ExternalTrigger = 152, Browsing = 153, Matching = 154, PrecisionPathMatching = DownloadHistory,
    DeviceInformation = 161, LastSample = 162, SpectrumData = 163,
    SETTINGS = 171, LOCAL_MENU = 172, AUTO_CALIBRATION = InstrumentAutoCalibration, STDREF_DATA_CAPACITY = 174,
    UPLOADSTDREF = UploadStandard, DOWNLOADSTDREF = DownloadStandard, DOWNLOADSMPL = DownloadSample, DOWNLOADMEASSMPL = DownloadHistory,
    Calibrating = 181, SpectrumTransferToLmx = 182, IlluminantChange = 183, LocalTriggering = LocalTrigger,
    StartApplicationSampleName = DownloadHistory,
    AVERAGE_MEASUREMENTS = 191, RETRIEVE_PRESET_SPECTRUMCONDITIONS = 192, SAVE_PRESET_SPECTRUMCONDITIONS = 193,
    SAVE_CALIBRATION = 194, LOCAL_TRIGGER = LocalTrigger, UPLOAD_TARGETS = UploadStandard, UPLOAD_SAVELOCATION = 197,
    DOWNLOAD_SAMPLES = DownloadSample, DOWNLOAD_HISTORY = DownloadHistory, DOWNLOAD_TARGETS = DownloadStandard,
    SetNames = 201, MultipleTargetUpload = 202, ClearDevice = 203, MaxSamples = DownloadSample,
    DownloadSampleOverWhiteSpectrumAndTristimulusValuesOnly = DownloadHistory, MaxTargets = DownloadStandard, FolderHierarchy = UploadStandard,
    RenameFolder = RenameGroupFolder,
    CanDownloadMeasurements = 211, IsSyncronousMeasurement = 212, SupportsReflectance = MeasureReflectance,
    MEAS_CONDITIONS = 221, TARGET = 222, CALIBRATE = 223, TOLERANCE = 224, DOWNLOAD_ALL = DownloadSample,
    UPLOAD_STANDARD = UploadStandard, DOWNLOAD_STANDARD = DownloadStandard,
    Spectrum = 231, GetSamples = 232, SpectrumIllumAbs = 233, SpectrumIllumRel = 234, CanRenameGroupFolder = RenameGroupFolder,
    SupportsCalibrationData = 241, SupportsGroupFolderImport = 242,
    HasAbsoluteWhite = 251, HasBatteryCheck = 252, HasLockingMode = 253,
    SendSample = 261, LoadTargets = 262, LoadSamples = 263,
    CALIBRATION = 271, MAX_MULTI_MEASUREMENT_AVERAGES = 272, MEASURING_MODE_APP_TRIGGERED = RemoteTrigger, MEASURING_MODE_SELF_TRIGGERED = LocalTrigger, MEASURING_MODE_TRANSFER = 275, SAMPLE_TYPE_DEVICE_SAMPLE = DownloadSample, SAMPLE_TYPE_MEASUREMENT_HISTORY = DownloadHistory, SAMPLE_TYPE_STANDARD = DownloadStandard, SAMPLE_TYPE_TARGET_SAMPLE = 279, UPLOAD_SAMPLE_TYPE_STANDARD = UploadStandard,
    Measure = 281, RenameFolders = RenameGroupFolder, DownloadFolders = 283, UploadGroups = 284, UploadSamples = 285,
    UploadStandards = UploadStandard, DownloadStandards = DownloadStandard, ReceiveGroups = DownloadHistory, UploadDeleteStandards = 289,
    SupportMeasureReflectance = MeasureReflectance, SupportHistory = 292, SupportMultipleSampleAfterOneMeasurement = 293, SupportDownload = 294, SupportDownloadHistory = DownloadHistory, SupportDownloadSamples = DownloadSample, SupportDownloadStandards = DownloadStandard, SupportUploadStandards = UploadStandard, SupportUploadSamples = UploadSample, SupportUploadHistory = 300,
    ColibriInDeviceSampleStorage = 311, GetSampleGroups = 312, MaximumMeasurementLimit = 313,
    ReflectSampleFilter = 321, TargetsFolderDownload = 322, SampleDownload = 323, NamedTargetsDownload = 324,
    SampleFolderDownload = DownloadSample, StandardDownload = DownloadStandard, NamedSamplesDownload = DownloadHistory,
    DeviceStatusStreamSupport = 341, WindowsUsbPortDetectionSupport = 342, DeviceHistorySupport = DownloadHistory, DeviceStandardSampleSupport = 344, DeviceMeasurementConditionsSupport = 345,
    UploadStandardsAndUserColor = UploadStandard, GroupsOnDevice = 352, PartialTargetsDownload = 353, MakeNamesUnique = 354, SamplesDownload = DownloadSample, History = DownloadHistory, TargetsDownload = DownloadStandard,
    Drift = 361, RenameGroup = RenameGroupFolder, ClearGroup = 363, DownloadBatch = DownloadHistory, UploadCalibration = 365, UploadVerificationSample = 366,
    AdjustableObserver = 371, AdjustableWavelength = 372, AdjustableWavelengthInterval = 373, SetCertificameColorSet = 374, ReadBuildInSamples = 375,
    CanStoreModels = 381,
    ClearAfterDownloadSample = 391, ClearAfterDownloadStandard = 392, ClearBeforeUploadStandard = 393, DeleteAllSamples = 394,
    Corrupted = 401, CreateGroup = 402, DeleteGroup = 403,
    StandardDevPositions = 411, MaxNumberOfStandardDev = 412, IsOpenSphere = 413, SpectrumsPerSample = 414,
    HAS_TEMPERATURE = 421,
    // used by the Selvera 100 (SCI measurement) and Selvera 700 (small aperture) drivers
    ScIMeasurement = 431, ApertureSmall = 432,
    CanConnect = 441, SupportsFactoryReset = 442,
    // Data browser spectrometer nodes
    DownloadOfPreviouslyMeasuredSamples = DownloadHistory, DownloadOfOalibsStandards = DownloadStandard,
    DownloadOfOalibsSamples = DownloadSample, DownloadTarget = DownloadStandard, RenameSpectrometerGroup = RenameGroupFolder,
    // CommandUploadSample: standards uploaded to an image-capture device
    ImageCapture = 451,
    // The data browser shows the spectrometer root when the device can deliver catalog, backing or
    // standard spectra - the downloads its nodes offer (samples, previously measured samples, standards)
    CatalogSpectrum = DownloadSample, BackingSpectrum = DownloadHistory, StandardSpectrum = DownloadStandard
}
