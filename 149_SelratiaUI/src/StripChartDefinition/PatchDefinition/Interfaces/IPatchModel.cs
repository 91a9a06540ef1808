/*
 * Describes one strip chart patch by name, type and optional print values, pairing each optional
 * value with a Has check. Three read-only flags report whether the measurement, the ink definition
 * and the custom properties are valid.
 */
using Selratia.Domain.Search;
using System.Collections.Generic;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition.Interfaces;

public interface IPatchModel
{
    public string Name { get; set; }
    public PatchType PatchType { get; set; }

    public bool HasInkColor();
    InkColor InkColor { get; set; }

    public bool HasToneValue();
    double? ToneValue { get; set; }

    /// <summary>
    /// The four composition values are non-nullable doubles, so their presence cannot be read from
    /// a null and is exposed only through the matching Has method.
    /// </summary>
    public bool HasCyanComposition();
    double CyanComposition { get; set; }
    public bool HasMagentaComposition();
    double MagentaComposition { get; set; }
    public bool HasYellowComposition();
    double YellowComposition { get; set; }
    public bool HasBlackComposition();
    double BlackComposition { get; set; }

    /// <summary>
    /// Unlike the compositions, these values are nullable doubles, yet each still has its own Has
    /// method.
    /// </summary>
    public bool HasNominalTvi();
    double? NominalTvi { get; set; }
    public bool HasManualDensity();
    double? ManualDensity { get; set; }

    public bool HasManualDensityLambdaMax();
    double? ManualDensityLambdaMax { get; set; }

    public bool HasNominalSctv();
    double? NominalSctv { get; set; }

    bool HasValidMeasurement { get; }
    bool HasValidInkDefinition { get; }
    bool HasValidCustomProperties { get; }

    List<SearchCustomProperty> GetCustomProperties();
}
