/*
 * Converts PropertyEntityTypeEntityEnum values to and from their stored text names, both singly
 * and as comma-separated lists. StringToList splits the text and maps each item through
 * FromStringName, while ListToString maps each value through ToStringName and joins the results
 * with ", ". The two switch tables mirror each other, so a list written by ListToString parses
 * back to the same values, except that None entries are dropped.
 */
using Selratia.CustomProperties.Domain.Enums;
using System.Collections.Generic;
using System.Text;

namespace Selratia.CustomProperties.Infrastructure.Persistence.Models.Enums;

public class PropertyEntityTypeImplementation
{

    /// <summary>
    /// Spaces are removed before splitting, so "Sample, Job" yields [Sample, QcJob]. Items that are
    /// unknown, empty or differ in case map to None and are skipped, duplicates are kept, and null
    /// or empty input returns an empty list.
    /// </summary>
    public static IReadOnlyCollection<PropertyEntityTypeEntityEnum> StringToList(string csv)
    {
        var result = new List<PropertyEntityTypeEntityEnum>();
        if (string.IsNullOrEmpty(csv))
        {
            return result;
        }
        foreach (var type in csv.Replace(" ", string.Empty).Split(','))
        {
            var m = FromStringName(type);
            if (m != PropertyEntityTypeEntityEnum.None)
            {
                result.Add(m);
            }
        }

        return result;
    }


    /// <summary>
    /// Each name is appended with a trailing ", " and the last separator is cut off at the end, so
    /// [Sample, BrandSku] builds "Sample, Design, " and returns "Sample, Design". Empty input
    /// returns "", and None contributes an empty item that StringToList discards.
    /// </summary>
    public static string ListToString(IEnumerable<PropertyEntityTypeEntityEnum> types)
    {
        StringBuilder result = new StringBuilder();
        foreach (var list in types)
        {
            result.Append(ToStringName(list)).Append(", ");
        }
        if (result.Length > 0)
        {
            result.Remove(result.Length - ", ".Length, ", ".Length);
        }
        return result.ToString();
    }


    /// <summary>
    /// Matching is exact and case-sensitive. Several stored names differ from the enum member
    /// names: "Design" maps to BrandSku, "Job" to QcJob, "ColorQuality" to ColorQualityJob and
    /// "JobMeasurement" to ColorQualitySample. Any change here must also be made in ToStringName to
    /// keep the two tables symmetric.
    /// </summary>
    public static PropertyEntityTypeEntityEnum FromStringName(string name)
    {
        
        if (string.IsNullOrEmpty(name))
        {
            return PropertyEntityTypeEntityEnum.None;
        }
        return name switch
        {
            "" => PropertyEntityTypeEntityEnum.None,
            "Sample" => PropertyEntityTypeEntityEnum.Sample,
            "Standard" => PropertyEntityTypeEntityEnum.Standard,
            "Substrate" => PropertyEntityTypeEntityEnum.Substrate,
            "Catalog" => PropertyEntityTypeEntityEnum.Catalog,
            "Partner" => PropertyEntityTypeEntityEnum.Partner,
            "User" => PropertyEntityTypeEntityEnum.User,
            "Brand" => PropertyEntityTypeEntityEnum.Brand,
            "Design" => PropertyEntityTypeEntityEnum.BrandSku,
            "Job" => PropertyEntityTypeEntityEnum.QcJob,
            "ResultSequence" => PropertyEntityTypeEntityEnum.ResultSequence,
            "Result" => PropertyEntityTypeEntityEnum.Result,
            "ProductionData" => PropertyEntityTypeEntityEnum.ProductionData,
            "Folder" => PropertyEntityTypeEntityEnum.Folder,
            "CanData" => PropertyEntityTypeEntityEnum.CanData,
            "ColorQuality" => PropertyEntityTypeEntityEnum.ColorQualityJob,
            "TargetJobMeasurement" => PropertyEntityTypeEntityEnum.ColorQualityTarget,
            "JobMeasurement" => PropertyEntityTypeEntityEnum.ColorQualitySample,
            "EvaluationJob" => PropertyEntityTypeEntityEnum.EvaluationJob,
            _ => PropertyEntityTypeEntityEnum.None,
        };
    }

    /// <summary>
    /// Inverse of FromStringName. Null, None and any value without an arm, such as an undefined
    /// numeric cast, produce an empty string.
    /// </summary>
    public static string ToStringName(PropertyEntityTypeEntityEnum? propertyEntityType)
    {
        return propertyEntityType switch
        {
            null => "",
            PropertyEntityTypeEntityEnum.None => "",
            PropertyEntityTypeEntityEnum.Sample => "Sample",
            PropertyEntityTypeEntityEnum.Standard => "Standard",
            PropertyEntityTypeEntityEnum.Substrate => "Substrate",
            PropertyEntityTypeEntityEnum.Catalog => "Catalog",
            PropertyEntityTypeEntityEnum.Partner => "Partner",
            PropertyEntityTypeEntityEnum.User => "User",
            PropertyEntityTypeEntityEnum.Brand => "Brand",
            PropertyEntityTypeEntityEnum.BrandSku => "Design",
            PropertyEntityTypeEntityEnum.QcJob => "Job",
            PropertyEntityTypeEntityEnum.ResultSequence => "ResultSequence",
            PropertyEntityTypeEntityEnum.Result => "Result",
            PropertyEntityTypeEntityEnum.ProductionData => "ProductionData",
            PropertyEntityTypeEntityEnum.Folder => "Folder",
            PropertyEntityTypeEntityEnum.CanData => "CanData",
            PropertyEntityTypeEntityEnum.ColorQualityJob => "ColorQuality",
            PropertyEntityTypeEntityEnum.ColorQualityTarget => "TargetJobMeasurement",
            PropertyEntityTypeEntityEnum.ColorQualitySample => "JobMeasurement",
            PropertyEntityTypeEntityEnum.EvaluationJob => "EvaluationJob",
            _ => "",
        };
    }
}
