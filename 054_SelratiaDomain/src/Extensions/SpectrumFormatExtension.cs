/*
 * Translates spectrum formats between the spectrometer's SpectrumFormat, the import/export DTO,
 * the color quality enum and the concerns DTO enum. The import/export pair copies FirstValue, Step
 * and ValuesCount, and on the way back rebuilds the format through the
 * SpectrumFormat.GetSpectrumFormat factory. The enum-style mappings cover only R3801036, R4001031
 * and R4002016, plus Wildcard for color quality. They handle anything else differently: some
 * throw, some return Wildcard, and the Try method reports false.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Services.Concerns.Abstractions.DTOs;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Extensions;

public static class SpectrumFormatExtension
{
    public static ImportExportSpectrumFormat ToImportExportSpectrumFormat(this SpectrumFormat spectrumFormat)
    {
        return new ImportExportSpectrumFormat(spectrumFormat.FirstValue, spectrumFormat.Step, spectrumFormat.ValuesCount);
    }
    
    public static SpectrumFormat ToSpectrumFormat(this ImportExportSpectrumFormat spectrumFormat)
    {
        return SpectrumFormat.GetSpectrumFormat(spectrumFormat.FirstValue, spectrumFormat.Step, spectrumFormat.ValuesCount);
    }
    
    public static ColorQualitySpectrumFormat ToColorQualitySpectrumFormat(this SpectrumFormat? spectrumFormat)
    {
        // A missing format is stored as Wildcard. ToSpectrumFormat below also turns null back into
        // Wildcard, so the two agree.
        if (spectrumFormat is null) return ColorQualitySpectrumFormat.Wildcard;
        return spectrumFormat.Enum switch
        {
            SpectrumFormat.SpectrumFormatEnum.R4001031 => ColorQualitySpectrumFormat.R4001031,
            SpectrumFormat.SpectrumFormatEnum.R3801036 => ColorQualitySpectrumFormat.R3801036,
            SpectrumFormat.SpectrumFormatEnum.R4002016 => ColorQualitySpectrumFormat.R4002016,
            SpectrumFormat.SpectrumFormatEnum.Wildcard => ColorQualitySpectrumFormat.Wildcard,
            _ => throw new System.Exception($"Not supported: '{spectrumFormat.Enum}'"),
        };
    }

    /// <summary>
    /// Only R3801036, R4001031, R4002016 and Wildcard map back. Any other value throws here.
    /// </summary>
    public static SpectrumFormat ToSpectrumFormat(this ColorQualitySpectrumFormat spectrumFormat)
    {
        if (spectrumFormat == ColorQualitySpectrumFormat.R3801036) return SpectrumFormat.R3801036;
        if (spectrumFormat == ColorQualitySpectrumFormat.R4001031) return SpectrumFormat.R4001031;
        if (spectrumFormat == ColorQualitySpectrumFormat.R4002016) return SpectrumFormat.R4002016;
        if (spectrumFormat == ColorQualitySpectrumFormat.Wildcard) return SpectrumFormat.Wildcard;
        // This check comes after the equality tests, so a null color quality format still maps to
        // Wildcard rather than throwing.
        if (spectrumFormat is null) return SpectrumFormat.Wildcard;
        throw new System.Exception($"Not supported: '{spectrumFormat}'");
    }

    /// <summary>
    /// There is no Wildcard mapping for the concerns DTO: Wildcard and any other format throw
    /// NotImplementedException.
    /// </summary>
    public static SpectrumFormatDtoEnum? ToSpectrumFormatDtoEnum(this SpectrumFormat spectrumFormat)
    {
        if (spectrumFormat == SpectrumFormat.R3801036) return SpectrumFormatDtoEnum.R3801036;
        if (spectrumFormat == SpectrumFormat.R4001031) return SpectrumFormatDtoEnum.R4001031;
        if (spectrumFormat == SpectrumFormat.R4002016) return SpectrumFormatDtoEnum.R4002016;
        throw new NotImplementedException();
    }
    
    /// <summary>
    /// This is the inverse of ToSpectrumFormatDtoEnum but never throws. A null input, or any member
    /// other than the three listed, returns false and sets spectrumFormat to null.
    /// </summary>
    public static bool TryGetSpectrumFormat(this SpectrumFormatDtoEnum? spectrumFormatDtoEnum, out SpectrumFormat? spectrumFormat)
    {
        if (spectrumFormatDtoEnum.HasValue)
        {
            switch (spectrumFormatDtoEnum.Value)
            {
                case SpectrumFormatDtoEnum.R3801036:
                    spectrumFormat = SpectrumFormat.R3801036;
                    return true;
                case SpectrumFormatDtoEnum.R4001031:
                    spectrumFormat = SpectrumFormat.R4001031;
                    return true;
                case SpectrumFormatDtoEnum.R4002016:
                    spectrumFormat = SpectrumFormat.R4002016;
                    return true;
            }
        }
        
        spectrumFormat = default;
        return false;
    }
}
