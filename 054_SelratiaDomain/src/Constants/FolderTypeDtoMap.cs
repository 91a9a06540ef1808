/*
 * Translates folder kinds between the DTO enum and the domain FolderType through one static table,
 * which is read forward by dictionary lookup and backward by a linear search over its entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Domain.Constants;

public static class FolderTypeDtoMap
{
	/// <summary>
	/// Each key and each value appears once, so the table is one-to-one and Reverse finds at most
	/// one match; a duplicate key would make the initializer throw when the class is first used.
	/// </summary>
	private static readonly IReadOnlyDictionary<FolderTypeDtoEnum, FolderType> Dictionary = new Dictionary<FolderTypeDtoEnum, FolderType>
	{
		{
			FolderTypeDtoEnum.Unknown,
			FolderType.Unknown
		},
		{
			FolderTypeDtoEnum.BrandId,
			FolderType.Brand
		},
		{
			FolderTypeDtoEnum.CatalogId,
			FolderType.Catalog
		},
		{
			FolderTypeDtoEnum.StandardTemplateId,
			FolderType.StandardTemplate
		},
		{
			FolderTypeDtoEnum.StandardId,
			FolderType.Standard
		},
		{
			FolderTypeDtoEnum.SubstrateId,
			FolderType.Backing
		},
		{
			FolderTypeDtoEnum.CalibrationSubstrateId,
			FolderType.CalibrationBacking
		},
		{
			FolderTypeDtoEnum.ColorantSetId,
			FolderType.ColorantSet
		},
		{
			FolderTypeDtoEnum.ColorMatchTemplateId,
			FolderType.Template
		},
		{
			FolderTypeDtoEnum.ProductTemplateId,
			FolderType.ProductTemplate
		},
		{
			FolderTypeDtoEnum.RecipeId,
			FolderType.Result
		},
		{
			FolderTypeDtoEnum.ColorQualityId,
			FolderType.ColorQuality
		},
		{
			FolderTypeDtoEnum.ColorQualityTemplateId,
			FolderType.ColorQualityTemplate
		},
		{
			FolderTypeDtoEnum.ColorQualityReportTemplateId,
			FolderType.ColorQualityReportTemplate
		},
		{
			FolderTypeDtoEnum.CanId,
			FolderType.Can
		},
		{
			FolderTypeDtoEnum.ProducedId,
			FolderType.ProductionData
		},
		{
			FolderTypeDtoEnum.ReportTemplateId,
			FolderType.ReportTemplate
		},
		{
			FolderTypeDtoEnum.QcTemplateFolderId,
			FolderType.QcTemplateFolder
		},
		{
			FolderTypeDtoEnum.QcJobFolderId,
			FolderType.QcJobFolder
		},
		{
			FolderTypeDtoEnum.SpectroMeterId,
			FolderType.SpectroMeter
		}
	};

	public static FolderType Get(FolderTypeDtoEnum folderType)
	{
		FolderType value;
		// A DTO value missing from the table throws, with the value's name as the message; for
		// example, RecipeId returns Result.
		return Dictionary.TryGetValue(folderType, out value)
			? value
			: throw new InvalidOperationException(folderType.ToString());
	}
	
	public static FolderTypeDtoEnum Reverse(FolderType folderType)
	{
		Check.ArgumentNullCheck(folderType, "folderType",
			nameof(Reverse));
		
		// If nothing matches, FirstOrDefault yields a default pair, so the result is
		// default(FolderTypeDtoEnum) instead of an exception; for example, Backing returns
		// SubstrateId.
		return Dictionary
			.FirstOrDefault(i => i.Value == folderType)
			.Key;
	}
}
