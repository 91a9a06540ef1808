/*
 * Holds per-sample settings kept in a blob column, such as print type, target value strings,
 * observer, illuminant and a visibility list. The Get...AsList methods turn the
 * semicolon-separated target strings into lists of doubles through one shared parser. Visibilities
 * are added one at a time, with checks for null and repeats.
 */
using System.Globalization;
using Selratia.Produce.Cq.Entities.Sample.Enums;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQBlobSample
{
    /// <summary>
    /// Used only for classic (not laserband) Prints i.E.
    /// Possible Values: Classic for Classic, CopiesFlag for Copies
    /// </summary>
    public CQClassicPrintTypeEnum PrintType { get; set; }

    #region CQ_SAMPLE.BLOB_COLUMN

    /// <summary>
    /// Breakdown-Proben verwenden die Breakdown-Levels
    /// </summary>
    public string BreakdownLevels { set; get; } = string.Empty;

    /// <summary>
    /// Semicolon-separated numbers written in invariant culture; an empty string means no values.
    /// </summary>
    public string TargetTviValues { set; get; } = string.Empty;
    public string TargetDensityIsoEValues { set; get; } = string.Empty;
    public string TargetDensityIsoTValues { set; get; } = string.Empty;

    public CQStdObserverEnum Observer { get; set; } = CQStdObserverEnum.Ten;

    /// <summary>
    /// CQ_LIMIT.LightD6 = 1 -> D65
    /// </summary>
    public CQStdIlluminantEnum Illuminant { get; set; } = CQStdIlluminantEnum.D65;

    public bool MeasureType { get; set; } = true;

    public bool OnlyOverWhiteMeasurement { get; set; }

    #endregion

    private readonly List<CQVisibility> visibilities = [];
    public IReadOnlyCollection<CQVisibility> Visibilities => visibilities.AsReadOnly();
    
    
    public List<double> GetBreakdownLevelsAsList()
    {
        return ParseSemicolonSeparatedDoubles(BreakdownLevels);
    }
    public List<double> GetTargetDensityIsoTValuesAsList()
    {
        return ParseSemicolonSeparatedDoubles(TargetDensityIsoTValues);
    }
    public List<double> GetTargetTviValuesAsList()
    {
        return ParseSemicolonSeparatedDoubles(TargetTviValues);
    }

    /// <summary>
    /// Splits on ';' and keeps only the parts that parse in invariant culture; a part that fails,
    /// including an empty one, is dropped silently. Example: "10;abc;;2.5" gives [10, 2.5], and
    /// null or "" gives an empty list.
    /// </summary>
    private List<double> ParseSemicolonSeparatedDoubles(string? input)
    {
        if (string.IsNullOrEmpty(input))
            return [];

        var result = new List<double>();
        try
        {
            var parts = input.Split(';');
            foreach (var part in parts)
            {
                if (double.TryParse(part, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
                {
                    result.Add(value);
                }
            }
        }
        catch
        {
            // ignored
        }

        return result;
    }

    public CQSampleFactsConditionFilter FactsConditionFilter { get; set; } = new();

    public void AddVisibilities(CQVisibility visibility)
    {
        // Skips null and any visibility already present by Equals, so adding the same one twice
        // keeps one copy.
        if (visibility != null && !visibilities.Contains(visibility))
        {
            visibilities.Add(visibility);
        }
    }
}
