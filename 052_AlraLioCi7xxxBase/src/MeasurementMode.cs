/*
 * Defines the measurement modes as static instances that register themselves in two dictionaries,
 * one keyed by integer Id and one by XdsCode, while the type initializes. Each mode holds a
 * localized label, a specular setting, a geometry, a spectrum type and the instruments offering
 * it. The static methods filter the modes by instrument and map Ids or XdsCodes back to instances.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;

namespace AlraLioCi7xxxBase;

public class MeasurementMode
{
    /// <summary>
    /// Both dictionaries must stay above the instances because static initializers run in textual
    /// order. Each instance needs a unique Id and a unique XdsCode, or Add throws and
    /// initialization fails.
    /// </summary>
    private static readonly Dictionary<int, MeasurementMode> AllElementsDictionary = new();
    private static readonly Dictionary<string, MeasurementMode> AllElementsDictionaryByXdsCode = new();

    public static readonly MeasurementMode Sci = new(0, () => SpectroLiteralsResx.SPECULAR_SPIN, "SPIN", GeometryType.GEOMETRY_D8,
        "Reflectance", "SPIN",
        [InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    public static readonly MeasurementMode Sce = new(1, () => SpectroLiteralsResx.SPECULAR_SPEX, "SPEX", GeometryType.GEOMETRY_D8,
        "Reflectance", "SPEX",
        [InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    /// <summary>
    /// Uses the combined SCI/SCE geometry, and like the transmission modes its Specular value is
    /// "NA".
    /// </summary>
    public static readonly MeasurementMode SciSce = new(2, () => SpectroLiteralsResx.SPECULAR_BOTH, "NA", GeometryType.GEOMETRY_D8_SCI_SCE,
        "Reflectance", "DUAL",
        [InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    public static readonly MeasurementMode Total = new(3, () => SpectroLiteralsResx.TotalTransmission, "NA",
        GeometryType.GEOMETRY_TRANSMISSION, "Transmission", "TOTAL",
        [
            // in this context: 'total' means that it covers diffuse + specular part
            InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861
        ]);

    public static readonly MeasurementMode Direct = new(4, () => SpectroLiteralsResx.DirectTransmission, "NA",
        GeometryType.GEOMETRY_TRANSMISSION, "Transmission", "DIRECT",
        // 'direct' means that it covers only the specular part
        [InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861]);

    /// <summary>
    /// Haze lists no instruments, so CompatibleElements never offers it. FromIdOrDefault(5) and
    /// FromXdsCode("HAZE") still return it.
    /// </summary>
    public static readonly MeasurementMode Haze = new(5, () => SpectroLiteralsResx.Haze, "NA", GeometryType.GEOMETRY_TRANSMISSION, "Transmission",
        "HAZE", []);

    private readonly System.Func<string> literalDelegate;

    private readonly List<InstrumentType> compatibility;

    private MeasurementMode(int id, System.Func<string> literalDelegate, string specularType,
        GeometryType geometryType, string spectrumType, string xdsCode,
        List<InstrumentType> compatibility)
    {
        Id = id;
        this.literalDelegate = literalDelegate;
        Specular = specularType;
        Geometry = geometryType;
        SpectrumType = spectrumType;
        XdsCode = xdsCode;
        this.compatibility = compatibility;
        AllElementsDictionary.Add(Id, this);
        AllElementsDictionaryByXdsCode.Add(XdsCode, this);
    }

    public int Id { get; }
    public string Specular { get; }
    public GeometryType Geometry { get; }
    public string SpectrumType { get; }
    public string XdsCode { get; }

    /// <summary>
    /// Uses an ordinal comparison: true for Sci, Sce and SciSce, false for the three transmission
    /// modes.
    /// </summary>
    public bool IsAReflectanceMode => SpectrumType.Equals("Reflectance");

    public static List<MeasurementMode> CompatibleElements(InstrumentType instrumentType)
    {
        return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
    }

    /// <summary>
    /// Returns the same name for every instrument; the parameter is not read.
    /// </summary>
    public static string CorrespondingXdsOptionName(InstrumentType e)
    {
        return "Measurement_Mode";
    }

    public override string ToString()
    {
        return literalDelegate();
    }

    /// <summary>
    /// Unknown Ids fall back to Sci through Default, whose instrument argument is ignored.
    /// </summary>
    public static MeasurementMode FromIdOrDefault(int id, InstrumentType instrumentType)
    {
        if (AllElementsDictionary.ContainsKey(id) == false) return Default(instrumentType);

        return AllElementsDictionary[id];
    }

    /// <summary>
    /// Unlike FromIdOrDefault, an unknown code yields null, so callers must check. Matching is
    /// case-sensitive, so "spin" does not find Sci.
    /// </summary>
    public static MeasurementMode FromXdsCode(string xdsCode)
    {
        if (AllElementsDictionaryByXdsCode.ContainsKey(xdsCode) == false) return null;

        return AllElementsDictionaryByXdsCode[xdsCode];
    }

    public static MeasurementMode Default(InstrumentType e)
    {
        return Sci;
    }
}
