/*
 * Wraps each SAMPLE_TYPE value in one shared object that reads its display name on demand, and the
 * constructor registers each object in a private dictionary. The static methods convert between
 * SAMPLE_TYPE, MeasurementClassification and the import/export enum, and FromEnumOrDefault turns
 * an enum value back into its shared instance. Each kind is created once and reached only through
 * these fields or the dictionary, so reference comparison is enough to tell them apart, which
 * IsInkMatch relies on.
 */
using System;
using System.Collections.Generic;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class SampleType
{
	/// <summary>
	/// Keyed by SAMPLE_TYPE. It sits above the instance fields because static initializers run top
	/// to bottom and every constructor adds to it. A repeated key would make Add throw during type
	/// initialization.
	/// </summary>
	private static readonly Dictionary<SAMPLE_TYPE, SampleType> Dictionary = new();

	private SampleType(SAMPLE_TYPE enumType, Func<string> displayNameDelegate)
	{
		EnumType = enumType;
		DisplayNameDelegate = displayNameDelegate;

		Dictionary.Add(EnumType, this);
	}

	public SAMPLE_TYPE EnumType { get; }

	private Func<string> DisplayNameDelegate { get; }

	/// <summary>
	/// Runs the delegate on each read, so the text comes from the resources at access time.
	/// </summary>
	public string DisplayName => DisplayNameDelegate();

	/// <summary>
	/// Gives the enum name, not the localized DisplayName.
	/// </summary>
	public override string ToString()
	{
		return EnumType.ToString();
	}

		#region FromEnum

	/// <summary>
	/// Any value without a declared instance falls back to Unspecified instead of throwing.
	/// </summary>
	public static SampleType FromEnumOrDefault(SAMPLE_TYPE sampleTypeEnum)
	{
		return Dictionary.TryGetValue(sampleTypeEnum, out var result)
			? result
			: Unspecified;
	}

	/// <summary>
	/// Returns the raw enum, not a SampleType. Undefined maps to Unspecified, Substrate to Backing
	/// and Physical to Real, and any value outside the listed arms throws.
	/// </summary>
	public static SAMPLE_TYPE FromMeasurementClassificationOrDefault(MeasurementClassification measurementClassification)
	{
		return measurementClassification switch
		{
			MeasurementClassification.Undefined => SAMPLE_TYPE.Unspecified,
			MeasurementClassification.Substrate => SAMPLE_TYPE.Backing,
			MeasurementClassification.Target => SAMPLE_TYPE.Target,
			MeasurementClassification.Predicted => SAMPLE_TYPE.Predicted,
			MeasurementClassification.Physical => SAMPLE_TYPE.Real,
			_ => throw new ArgumentOutOfRangeException(nameof(measurementClassification), measurementClassification, "Unknown classification.")
		};
	}

	/// <summary>
	/// InkMatchPredicted, InkMatchPhysical and ThicknessDefinition have no arm here, so calling
	/// this on those instances throws ArgumentOutOfRangeException.
	/// </summary>
	public ImportExportSampleType GetImportExportSampleType()
	{
		return EnumType switch
		{
			SAMPLE_TYPE.Unspecified => ImportExportSampleType.Unspecified,
			SAMPLE_TYPE.Backing => ImportExportSampleType.Backing,
			SAMPLE_TYPE.CatalogShade => ImportExportSampleType.CatalogShade,
			SAMPLE_TYPE.Standard => ImportExportSampleType.Standard,
			SAMPLE_TYPE.Target => ImportExportSampleType.Target,
			SAMPLE_TYPE.Predicted => ImportExportSampleType.Predicted,
			SAMPLE_TYPE.Real => ImportExportSampleType.Real,
			SAMPLE_TYPE.Calibration => ImportExportSampleType.Calibration,
			SAMPLE_TYPE.Calibration_Backing => ImportExportSampleType.CalibrationBacking,
			SAMPLE_TYPE.Produced => ImportExportSampleType.Produced,
			SAMPLE_TYPE.Temporary => ImportExportSampleType.Temporary,
			SAMPLE_TYPE.JobLimitHolder => ImportExportSampleType.JobLimitHolder,
			SAMPLE_TYPE.StandardTemplate => ImportExportSampleType.StandardTemplate,
			SAMPLE_TYPE.Whitebase => ImportExportSampleType.Whitebase,
			_ => throw new ArgumentOutOfRangeException(nameof(EnumType), EnumType, typeof(SAMPLE_TYPE).ToString())
		};
	}

	/// <summary>
	/// Reverses GetImportExportSampleType, including CalibrationBacking back to
	/// Calibration_Backing; unlisted values throw.
	/// </summary>
	public static SAMPLE_TYPE From(ImportExportSampleType importExportSampleType)
	{
		return importExportSampleType switch
		{
			ImportExportSampleType.Unspecified => SAMPLE_TYPE.Unspecified,
			ImportExportSampleType.Backing => SAMPLE_TYPE.Backing,
			ImportExportSampleType.CatalogShade => SAMPLE_TYPE.CatalogShade,
			ImportExportSampleType.Standard => SAMPLE_TYPE.Standard,
			ImportExportSampleType.Target => SAMPLE_TYPE.Target,
			ImportExportSampleType.Predicted => SAMPLE_TYPE.Predicted,
			ImportExportSampleType.Real => SAMPLE_TYPE.Real,
			ImportExportSampleType.Calibration => SAMPLE_TYPE.Calibration,
			ImportExportSampleType.CalibrationBacking => SAMPLE_TYPE.Calibration_Backing,
			ImportExportSampleType.Produced => SAMPLE_TYPE.Produced,
			ImportExportSampleType.Temporary => SAMPLE_TYPE.Temporary,
			ImportExportSampleType.JobLimitHolder => SAMPLE_TYPE.JobLimitHolder,
			ImportExportSampleType.StandardTemplate => SAMPLE_TYPE.StandardTemplate,
			ImportExportSampleType.Whitebase => SAMPLE_TYPE.Whitebase,
			_ => throw new ArgumentOutOfRangeException(nameof(importExportSampleType), importExportSampleType, typeof(ImportExportSampleType).Name)
		};
	}
		#endregion

	public bool IsInkMatch()
	{
		// No == operator is defined, so this compares references, which works because each kind
		// exists as a single shared instance.
		return this == InkMatchPredicted || this == InkMatchPhysical;
	}

	/// <summary>
	/// Also the fallback that FromEnumOrDefault returns.
	/// </summary>
	public static readonly SampleType Unspecified = new(
		SAMPLE_TYPE.Unspecified,
		() => LiteralsResx.SAMPLE_TYPE_Unspecified
	);

	public static readonly SampleType Backing = new(
		SAMPLE_TYPE.Backing,
		() => LiteralsResx.SAMPLE_TYPE_Backing
	);

	public static readonly SampleType CatalogShade = new(
		SAMPLE_TYPE.CatalogShade,
		() => LiteralsResx.SAMPLE_TYPE_CatalogShade
	);

	public static readonly SampleType Standard = new(
		SAMPLE_TYPE.Standard,
		() => LiteralsResx.SAMPLE_TYPE_Standard
	);

	public static readonly SampleType Target = new(
		SAMPLE_TYPE.Target,
		() => LiteralsResx.SAMPLE_TYPE_Target
	);

	public static readonly SampleType Predicted = new(
		SAMPLE_TYPE.Predicted,
		() => LiteralsResx.SAMPLE_TYPE_Predicted
	);

	public static readonly SampleType Real = new(
		SAMPLE_TYPE.Real,
		() => LiteralsResx.SAMPLE_TYPE_Real
	);

	public static readonly SampleType Calibration = new(
		SAMPLE_TYPE.Calibration,
		() => LiteralsResx.SAMPLE_TYPE_Calibration
	);

	public static readonly SampleType CalibrationBacking = new(
		SAMPLE_TYPE.Calibration_Backing,
		() => LiteralsResx.SAMPLE_TYPE_Calibration_Backing
	);

	public static readonly SampleType Produced = new(
		SAMPLE_TYPE.Produced,
		() => LiteralsResx.SAMPLE_TYPE_Produced
	);

	public static readonly SampleType Temporary = new(
		SAMPLE_TYPE.Temporary,
		() => LiteralsResx.SAMPLE_TYPE_Temporary
	);

	public static readonly SampleType JobLimitHolder = new(
		SAMPLE_TYPE.JobLimitHolder,
		() => LiteralsResx.SAMPLE_TYPE_JobLimitHolder
	);

	public static readonly SampleType StandardTemplate = new(
		SAMPLE_TYPE.StandardTemplate,
		() => LiteralsResx.SAMPLE_TYPE_StandardTemplate
	);

	public static readonly SampleType Whitebase = new(
		SAMPLE_TYPE.Whitebase,
		() => LiteralsResx.Whitebase
	);
	
	/// <summary>
	/// Shares the Predicted display text, so in a list it reads the same as Predicted and only
	/// EnumType distinguishes it.
	/// </summary>
	public static readonly SampleType InkMatchPredicted = new(
		SAMPLE_TYPE.InkMatchPredicted,
		() => LiteralsResx.SAMPLE_TYPE_Predicted
	);
	
	/// <summary>
	/// Likewise reuses the Real display text.
	/// </summary>
	public static readonly SampleType InkMatchPhysical = new(
		SAMPLE_TYPE.InkMatchPhysical,
		() => LiteralsResx.SAMPLE_TYPE_Real
	);

	public static readonly SampleType ThicknessDefinition = new(
		SAMPLE_TYPE.ThicknessDefinition,
		() => LiteralsResx.ThicknessDefinition
	);

}
