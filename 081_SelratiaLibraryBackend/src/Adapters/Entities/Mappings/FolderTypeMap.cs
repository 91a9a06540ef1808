/*
 * Converts folder types between the internal enum and the DTO enum in both directions. The forward
 * direction matches on enum names. The reverse direction matches on the DTO's underlying integer,
 * so renumbering or reordering the DTO enum silently changes what it returns. Several internal
 * values have no mapping and throw instead of returning a value. The two directions are not
 * inverses: CalibrationId and CalibrationBackingId both become CalibrationSubstrateId. The reverse
 * direction never yields CalibrationId, QcJobId, QcTemplateId or DesignId, so a round trip cannot
 * return those values.
 */
namespace Selratia.Library.Backend.Adapters.Entities.Mappings;

using System;
using Abstractions.Enums;
using Entities.Results;

public static class FolderTypeMap
{
    /// <summary>
    /// QcJobId, QcTemplateId and DesignId throw NotImplementedException, ColorChartId throws
    /// NotSupportedException, and any value not listed throws ArgumentOutOfRangeException. Callers
    /// converting arbitrary stored folder types must be ready for all three exceptions.
    /// </summary>
    public static FolderTypeDtoEnum FromEnumToDto(FolderTypeEnum sourceFolderType)
    {
        return sourceFolderType switch
        {
            FolderTypeEnum.UnknownId => FolderTypeDtoEnum.Unknown,
            FolderTypeEnum.BackingId => FolderTypeDtoEnum.SubstrateId,
            FolderTypeEnum.QcJobId => throw new NotImplementedException("Mapping of sourceFolderType"),
            FolderTypeEnum.CatalogId => FolderTypeDtoEnum.CatalogId,
            FolderTypeEnum.StandardId => FolderTypeDtoEnum.StandardId,
            FolderTypeEnum.ResultId => FolderTypeDtoEnum.RecipeId,
            FolderTypeEnum.TemplateId => FolderTypeDtoEnum.ColorMatchTemplateId,
            FolderTypeEnum.CalibrationId => FolderTypeDtoEnum.CalibrationSubstrateId,
            FolderTypeEnum.CalibrationBackingId => FolderTypeDtoEnum.CalibrationSubstrateId,
            FolderTypeEnum.ProductTemplateId => FolderTypeDtoEnum.ProductTemplateId,
            FolderTypeEnum.BrandId => FolderTypeDtoEnum.BrandId,
            FolderTypeEnum.CanId => FolderTypeDtoEnum.CanId,
            FolderTypeEnum.ProductionDataId => FolderTypeDtoEnum.ProducedId,
            FolderTypeEnum.QcTemplateFolderId => FolderTypeDtoEnum.QcTemplateFolderId,
            FolderTypeEnum.ColorantSetId => FolderTypeDtoEnum.ColorantSetId,
            FolderTypeEnum.QcJobFolderId => FolderTypeDtoEnum.QcJobFolderId,
            FolderTypeEnum.SpectroMeterId => FolderTypeDtoEnum.SpectroMeterId,
            FolderTypeEnum.StandardTemplateId => FolderTypeDtoEnum.StandardTemplateId,
            FolderTypeEnum.ReportTemplateId => FolderTypeDtoEnum.ReportTemplateId,
            FolderTypeEnum.ColorQualityId => FolderTypeDtoEnum.ColorQualityId,
            FolderTypeEnum.ColorQualityTemplateId => FolderTypeDtoEnum.ColorQualityTemplateId,
            FolderTypeEnum.ColorChartId => throw new NotSupportedException("ColorChart folder type is no longer supported."),
            FolderTypeEnum.ColorQualityReportTemplateId => FolderTypeDtoEnum.ColorQualityReportTemplateId,
            FolderTypeEnum.QcTemplateId => throw new NotImplementedException("Mapping of sourceFolderType"),
            FolderTypeEnum.DesignId => throw new NotImplementedException("Mapping of sourceFolderType"),
            _ => throw new ArgumentOutOfRangeException(nameof(sourceFolderType), sourceFolderType, "Unsupported folder type"),
        };
    }

    /// <summary>
    /// The returned value depends only on the DTO's numeric value, not its name. The number is
    /// shifted by one and looked up in a fixed table of 21 cases, and anything outside that table
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public static FolderTypeEnum FromDtoToEnum(FolderTypeDtoEnum sourceFolderType)
    {
        // Subtracting -1 adds one to the number, so a DTO member with underlying value -1 lands on
        // case 0 (UnknownId), value 0 on case 1 (BrandId), and value 19 on case 20
        // (SpectroMeterId). Case 3, from value 2, throws NotSupportedException rather than
        // mapping.
        var wrongFolderType = -1;
        return ((int)sourceFolderType - wrongFolderType) switch
        {
            0 => FolderTypeEnum.UnknownId,
            1 => FolderTypeEnum.BrandId,
            2 => FolderTypeEnum.CatalogId,
            3 => throw new NotSupportedException("ColorChart folder type is no longer supported."),
            4 => FolderTypeEnum.StandardTemplateId,
            5 => FolderTypeEnum.StandardId,
            6 => FolderTypeEnum.BackingId,
            7 => FolderTypeEnum.CalibrationBackingId,
            8 => FolderTypeEnum.ColorantSetId,
            9 => FolderTypeEnum.TemplateId,
            10 => FolderTypeEnum.ProductTemplateId,
            11 => FolderTypeEnum.ResultId,
            12 => FolderTypeEnum.ColorQualityId,
            13 => FolderTypeEnum.ColorQualityTemplateId,
            14 => FolderTypeEnum.ColorQualityReportTemplateId,
            15 => FolderTypeEnum.CanId,
            16 => FolderTypeEnum.ProductionDataId,
            17 => FolderTypeEnum.ReportTemplateId,
            18 => FolderTypeEnum.QcTemplateFolderId,
            19 => FolderTypeEnum.QcJobFolderId,
            20 => FolderTypeEnum.SpectroMeterId,
            _ => throw new ArgumentOutOfRangeException(nameof(sourceFolderType), sourceFolderType, "Unsupported folder type"),
        };
    }
}
