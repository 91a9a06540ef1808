using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Domain.Constants;

/// <summary>
/// Two-way mapping between the transfer-side folder categories and the domain FolderType. Both
/// directions read the single Dictionary below, so adding a category means adding exactly one entry
/// there.
/// </summary>
public static class FolderTypeDtoMap
{
	/// <summary>
	/// Keys and values must stay one-to-one. Get relies on unique keys, and Reverse returns the
	/// first entry whose value matches, so a FolderType listed twice would make Reverse ambiguous.
	/// </summary>
	private static readonly IReadOnlyDictionary<FolderTypeDtoEnum, FolderType> Dictionary = new Dictionary<FolderTypeDtoEnum, FolderType>
	{
		{
			FolderTypeDtoEnum.Unknown,
			FolderType.Unknown
		},
		{
			FolderTypeDtoEnum.Brand,
			FolderType.Brand
		},
		{
			FolderTypeDtoEnum.Catalog,
			FolderType.Catalog
		},
		{
			FolderTypeDtoEnum.StandardTemplate,
			FolderType.StandardTemplate
		},
		{
			FolderTypeDtoEnum.Standard,
			FolderType.Standard
		},
		{
			FolderTypeDtoEnum.Backing,
			FolderType.Backing
		},
		{
			FolderTypeDtoEnum.CalibrationBacking,
			FolderType.CalibrationBacking
		},
		{
			FolderTypeDtoEnum.ColorantSet,
			FolderType.ColorantSet
		},
		{
			FolderTypeDtoEnum.Template,
			FolderType.Template
		},
		{
			FolderTypeDtoEnum.ProductTemplate,
			FolderType.ProductTemplate
		},
		{
			FolderTypeDtoEnum.Result,
			FolderType.Result
		},
		{
			FolderTypeDtoEnum.ColorQuality,
			FolderType.ColorQuality
		},
		{
			FolderTypeDtoEnum.ColorQualityTemplate,
			FolderType.ColorQualityTemplate
		},
		{
			FolderTypeDtoEnum.ColorQualityReportTemplate,
			FolderType.ColorQualityReportTemplate
		},
		{
			FolderTypeDtoEnum.Can,
			FolderType.Can
		},
		{
			FolderTypeDtoEnum.ProductionData,
			FolderType.ProductionData
		},
		{
			FolderTypeDtoEnum.ReportTemplate,
			FolderType.ReportTemplate
		},
		{
			FolderTypeDtoEnum.QcTemplateFolder,
			FolderType.QcTemplateFolder
		},
		{
			FolderTypeDtoEnum.QcJobFolder,
			FolderType.QcJobFolder
		},
		{
			FolderTypeDtoEnum.SpectroMeter,
			FolderType.SpectroMeter
		}
	};

	/// <summary>
	/// Converts a transfer category to its domain form. A category with no entry is rejected rather
	/// than mapped to a fallback.
	/// </summary>
	public static FolderType Get(FolderTypeDtoEnum folderType)
	{
		FolderType value;
		// The exception message carries only the enum name of the unmapped category, for example
		// "Brand" if that entry were removed.
		return Dictionary.TryGetValue(folderType, out value)
			? value
			: throw new InvalidOperationException(folderType.ToString());
	}
	
	/// <summary>
	/// Converts a domain category back to its transfer form with a linear scan over the entries;
	/// there is no reverse index.
	/// </summary>
	public static FolderTypeDtoEnum Reverse(FolderType folderType)
	{
		Check.ArgumentNullCheck(folderType, "folderType",
			nameof(Reverse));
		
		// FirstOrDefault over key/value pairs never throws. When no value matches, it returns a
		// default pair, so the result is default(FolderTypeDtoEnum) and no exception is raised.
		return Dictionary
			.FirstOrDefault(i => i.Value == folderType)
			.Key;
	}
}
