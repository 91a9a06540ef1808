/*
 * Holds the thickness definition editor's remembered choices: the last picked colorant set,
 * calibration sample, substrate and spectrum condition ids, plus filter, naming and display
 * toggles. It is a plain bag of auto-properties with no change notification, and each property is
 * tagged with a short ModelProperty alias.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

public class ThicknessDefinitionEditorSettings
{
    [ModelProperty(PropertyAlias = "LaSeCo")] public Guid LastSelectedColorantSetOid { get; set; }

    [ModelProperty(PropertyAlias = "LaSeCaSa")]
    public Guid LastSelectedCalibrationSampleOid { get; set; }

    [ModelProperty(PropertyAlias = "OnRe")] public bool ShowOnlyRecommendedCalibrationSamples { get; set; }

    [ModelProperty(PropertyAlias = "LaSeCaSu")]
    public Guid LastSelectedCalibrationSubstrateOid { get; set; }

    [ModelProperty(PropertyAlias = "LaSeSpCo")]
    public Guid LastSelectedSpectrumConditionOid { get; set; }

    [ModelProperty(PropertyAlias = "FiAn")] public bool FilterAniloxRollers { get; set; }
    [ModelProperty(PropertyAlias = "PrPr")] public string PrintingPressIdForFilter { get; set; }
    /// <summary>
    /// Nullable, unlike the other value properties, so an unset print unit reads as null rather
    /// than 0.
    /// </summary>
    [ModelProperty(PropertyAlias = "PrUn")] public int? PrintUnitNumberForFilter { get; set; }
    [ModelProperty(PropertyAlias = "AuGe")] public bool AutoGenerateName { get; set; }

    [ModelProperty(PropertyAlias = "ShCoAnRo")]
    public bool ShowConvenienceDisplayNameForAniloxRollers { get; set; }
}
