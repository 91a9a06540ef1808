/*
 * Describes sampled spectrum layouts by first value, step, sample count and last value. A nested
 * enum names the layouts, and static instances exist for a few of them. Lookups turn an enum code
 * or a sample count into one of those instances, and any other input lands on a caller-supplied
 * fallback or, for counts, on Wildcard. The values obey last = first + step × (count − 1), for
 * example 400 + 20 × 15 = 700 for R4002016.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

[Table("ECSPECTRALFORMAT", Schema = ApplicationConstants.DatabaseSchemaName)]
public class ColorQualitySpectrumFormat
{
    private ColorQualitySpectrumFormat(int firstValue, int step, int valuesCount, int lastValue, SpectrumFormatEnum typeEnum)
    {
        FirstValue = firstValue;
        Step = step;
        ValuesCount = valuesCount;
        LastValue = lastValue;
        Enum = typeEnum;
    }

    /// <summary>
    /// Only R4001031, R3801036 and Wildcard resolve. The other named formats give the fallback,
    /// including R4002016, which has a static instance, and so do integers that are not enum
    /// members.
    /// </summary>
    public static ColorQualitySpectrumFormat GetSpectrumFormatByEnumOrDefault(int spectrumFormatEnum, ColorQualitySpectrumFormat fallback)
    {
        var spectrumFormat = (SpectrumFormatEnum)spectrumFormatEnum;

        return spectrumFormat switch
        {
            SpectrumFormatEnum.R4001031 => R4001031,
            SpectrumFormatEnum.R3801036 => R3801036,
            SpectrumFormatEnum.Wildcard => Wildcard,

            SpectrumFormatEnum.R3601040 or
                SpectrumFormatEnum.R4002016 or
                SpectrumFormatEnum.R3602020 or
                SpectrumFormatEnum.R3601035 or
                SpectrumFormatEnum.R3601039 or
                SpectrumFormatEnum.R4000561 or
                SpectrumFormatEnum.R3600569 or
                SpectrumFormatEnum.R3700583 or
                SpectrumFormatEnum.R3601043 or
                SpectrumFormatEnum.R3602018 or
                SpectrumFormatEnum.R3800571 => fallback,

            _ => fallback,
        };
    }


    /// <summary>
    /// A null input gives null. Any other value follows the int overload, with NewDefaultMaxRange as
    /// the fallback.
    /// </summary>
    public static ColorQualitySpectrumFormat? GetSpectrumFormatByEnum(SpectrumFormatEnum? evaluationConditionSpectrumFormatEnum)
    {
        return evaluationConditionSpectrumFormatEnum is not null
            ? GetSpectrumFormatByEnumOrDefault((int)evaluationConditionSpectrumFormatEnum, NewDefaultMaxRange)
            : null;
    }

    /// <summary>
    /// The first value is what the mapping stores in the table's id column.
    /// </summary>
    [Column("ECSPECTRALFORMATID")]
    public int FirstValue { get; }

    [Column("STEP")]
    public int Step { get; }

    [Column("VALUESCOUNT")]
    public int ValuesCount { get; }

    [Column("LASTVALUE")]
    public int LastValue { get; }

    [NotMapped]
    public SpectrumFormatEnum Enum { get; }

    /// <summary>
    /// 380 + 10 × 35 = 730, which matches the last value.
    /// </summary>
    public static readonly ColorQualitySpectrumFormat R3801036 = new(380, 10, 36, 730, SpectrumFormatEnum.R3801036);
    public static readonly ColorQualitySpectrumFormat R4001031 = new(400, 10, 31, 700, SpectrumFormatEnum.R4001031);
    public static readonly ColorQualitySpectrumFormat R4002016 = new(400, 20, 16, 700, SpectrumFormatEnum.R4002016);
    /// <summary>
    /// All four fields are -1, so this instance stands for any format rather than a real range.
    /// </summary>
    public static readonly ColorQualitySpectrumFormat Wildcard = new(-1, -1, -1, -1, SpectrumFormatEnum.Wildcard);

    /// <summary>
    /// Same reference as R3801036. It must stay below that field, because static initialisers run
    /// in textual order and an earlier position would read null.
    /// </summary>
    public static readonly ColorQualitySpectrumFormat NewDefaultMaxRange = R3801036;

    /// <summary>
    /// Codes are neither ordered nor contiguous; R3601040 is 0, so an unset enum value is R3601040,
    /// which the lookups send to the fallback.
    /// </summary>
    public enum SpectrumFormatEnum
    {
        R4002016 = 1,
        R4001031 = 2,
        R3801036 = 3,
        R3602020 = 4,
        R3601035 = 8,
        R3601039 = 12,
        R3601040 = 0,
        R4000561 = 20,
        R3600569 = 21,
        R3700583 = 22,
        Wildcard = 23,
        R3601043 = 1001,
        R3602018 = 1002,
        R3800571 = 1003,
    }

    /// <summary>
    /// Only 31 and 36 resolve; 16 samples give Wildcard rather than R4002016, as does any other
    /// count.
    /// </summary>
    public static ColorQualitySpectrumFormat GetSpectrumFormatByValuesCount(int valuesCount)
    {
        return valuesCount switch
        {
            31 => R4001031,
            36 => R3801036,
            _ => Wildcard,
        };
    }
}
