/*
 * Keeps a second, hand-maintained table from folder type enum to cache status GUID. Its 23 entries
 * repeat, pair for pair, the GUID each predefined FolderType instance is built with, so adding or
 * changing a folder type means updating both places. Enum members with no predefined instance,
 * such as ColorChartId or ReferenceStandardId, have no entry.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants;

/// <summary>
/// Static class that provides mapping between folder types and their cache status keys.
/// </summary>
public static class FolderTypeCacheStatusKeyMap
{
    /// <summary>
    /// Entries run from the highest id down to UnknownId, and that order has no effect on lookup.
    /// The collection initializer calls Add, so a repeated key would throw during type
    /// initialization. The indexer throws KeyNotFoundException for a member that is not listed,
    /// while TryGetValue returns false. The reverse direction is FolderType.FromFolderCacheKey.
    /// </summary>
    public static readonly Dictionary<FolderType.FolderTypeEnum, Guid> CacheStatusMap = new()
    {
        { FolderType.FolderTypeEnum.ProductTemplateId, StatusKey.ProductTemplateFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.ColorQualityId, StatusKey.ColorQualityFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.ColorQualityTemplateId, StatusKey.ColorQualityTemplateFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.ColorQualityReportTemplateId, StatusKey.ColorQualityReportTemplateFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.ReportTemplateId, StatusKey.ReportTemplateFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.StandardTemplateId, StatusKey.StandardTemplateFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.SpectroMeterId, StatusKey.SpectroMeterFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.QcJobFolderId, StatusKey.QcJobsFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.ColorantSetId, StatusKey.ColorantSetFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.QcTemplateId, StatusKey.JobTemplateFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.QcTemplateFolderId, StatusKey.QcMethodFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.ProductionDataId, StatusKey.ProductionDataFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.CanId, StatusKey.CanFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.QcJobId, StatusKey.JobFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.BrandId, StatusKey.BrandFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.CalibrationBackingId, StatusKey.CalibrationBackingFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.CalibrationId, StatusKey.CalibrationFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.TemplateId, StatusKey.TemplateFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.ResultId, StatusKey.ResultFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.StandardId, StatusKey.StandardFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.CatalogId, StatusKey.CatalogFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.BackingId, StatusKey.BackingFolderCacheStatusGuid },
        { FolderType.FolderTypeEnum.UnknownId, StatusKey.UnknownFolderCacheStatusGuid }
    };
}
