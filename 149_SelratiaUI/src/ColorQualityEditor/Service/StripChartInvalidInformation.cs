using Selratia.Domain.Interfaces.Services.Job;

namespace Selratia.Ui.ColorQualityEditor.Service;

/// <summary>
/// This class contains all information about potential reasons a strip chart measurement could be invalid and not used for calculating a job result.
/// </summary>
public class StripChartInvalidInformation : IStripChartInvalidInformation
{
    /// <summary>
    /// The first three flags are fixed when the object is created; group membership can change
    /// later.
    /// </summary>
    public StripChartInvalidInformation(bool inkDefinitionInvalid, bool noMeasurement, bool customPropertiesInvalid, bool isMemberOfAnInvalidGroup)
    {
        InkDefinitionInvalid = inkDefinitionInvalid;
        NoMeasurement = noMeasurement;
        CustomPropertiesInvalid = customPropertiesInvalid;
        IsMemberOfAnInvalidGroup = isMemberOfAnInvalidGroup;
    }

    // readonly information
    public bool InkDefinitionInvalid { get; }
    public bool NoMeasurement { get; }
    public bool CustomPropertiesInvalid { get; }

    // changeable information
    public bool IsMemberOfAnInvalidGroup { get; set; }
}
