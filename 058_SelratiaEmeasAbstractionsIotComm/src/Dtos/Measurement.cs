/*
 * Data transfer objects for measurement results and measurement settings, serialized with
 * Newtonsoft.Json. MeasurementDto nests a SpectrumDto and a SpectrumConditionDto beside scalar
 * readings. Most properties carry short JsonProperty keys, so the JSON names differ from the C#
 * names. MeasurementMetaDataForSessionDto pairs a session id with a MeasurementMetaDataDto, whose
 * properties have no JsonProperty attribute and so serialize under their own names.
 */
using static Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat;
using Newtonsoft.Json;

namespace Selratia.Emeas.Abstractions.IotCommunication.Dtos;

public class MeasurementDto
{
    /// <summary>
    /// The JsonProperty keys form the message format, so renaming one stops older messages with
    /// that key from filling this property.
    /// </summary>
    [JsonProperty("Sp")]
    public SpectrumDto Spectrum { get; set; }

    [JsonProperty("SpCdt")]
    public SpectrumConditionDto SpectrumCondition { get; set; }

    [JsonProperty("Seq")]
    public int Sequence { get; set; }

    /// <summary>
    /// Nullable readings stay null when their key is missing, which keeps an absent value apart
    /// from a real zero.
    /// </summary>
    [JsonProperty("Gl")]
    public double? Gloss { get; set; }

    [JsonProperty("SuTe")]
    public double? SurfaceTemperature { get; set; }

    [JsonProperty("AmTe")]
    public double? AmbientTemperature { get; set; }

    [JsonProperty("Hu")]
    public double? Humidity { get; set; }
}

/// <summary>
/// Newtonsoft writes enums as their integer values unless a converter is configured, so renumbering
/// these members changes what stored or sent values mean.
/// </summary>
public enum SpectroBandpassCorrectedDtoState
{
    Unknown = 0,
    NotCorrected = 1,
    Corrected = 2
}

public class SpectrumConditionDto
{
    [JsonProperty("Mo")]
    public string Mode { get; set; }

    [JsonProperty("SpGeCo")]
    public string SpecularGeometryTypeCode { get; set; }

    [JsonProperty("Ap")]
    public string Aperture { get; set; }

    [JsonProperty("CuOf")]
    public int? CutOff { get; set; }

    [JsonProperty("InSu")]
    public string InstrumentSupplier { get; set; }

    [JsonProperty("InTy")]
    public string InstrumentType { get; set; }

    [JsonProperty("InSe")]
    public string InstrumentSerialNumber { get; set; }

    /// <summary>
    /// Being nullable, a missing value stays distinct from the explicit Unknown value of 0.
    /// </summary>
    [JsonProperty("BaPa")]
    public SpectroBandpassCorrectedDtoState? BandpassCorrected { get; set; }
}

public class SpectrumDto
{
    [JsonProperty("SpVal")]
    public double[] SpectralValues { get; set; }

    [JsonProperty("SpFtEn")]
    public SpectrumFormatEnum SpectrumFormatEnum { get; set; }
}



public class MeasurementMetaDataDto
{
    /// <summary>
    /// The parameterless constructor lets deserialization create an empty instance and then fill it
    /// through the property setters.
    /// </summary>
    public MeasurementMetaDataDto() { }

    public MeasurementMetaDataDto(bool isScanModeActive, double? patchWidth, int? patchCount, double? patchHeight, int? rowCount)
    {
        IsScanModeActive = isScanModeActive;
        PatchWidth = patchWidth;
        PatchHeight = patchHeight;
        PatchCount = patchCount;
        RowCount = rowCount;
    }

    public bool IsScanModeActive { get; set; }

    public double? PatchWidth { get; set; }

    public int? PatchCount { get; set; }

    public double? PatchHeight { get; set; }

    public int? RowCount { get; set; }
}

public class MeasurementMetaDataForSessionDto
{
    [JsonProperty("RaSeId")]
    public string RamSessionId { get; set; }

    [JsonProperty("MeMeDa")]
    public MeasurementMetaDataDto MeasurementMetaData { get; set; }
}
