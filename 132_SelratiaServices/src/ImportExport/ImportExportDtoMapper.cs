/*
 * Converts the domain export interfaces of one recipe into the data objects of the universal
 * batching system's export tools. ToExportRecipe is the entry point. It maps each result sequence,
 * and each sequence maps its physical and predicted sample. Each sample in turn maps its
 * measurements, their spectra and its ingredients. All methods are static mappers with no shared
 * state, and each builds new objects through constructors.
 */
#nullable disable
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using SpecifyIngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;

namespace Selratia.Services.ImportExport;

public static class ImportExportDtoMapper
{
	/// <summary>
	/// Colorant set name and memo default to empty strings, so a recipe whose colorant set was not
	/// loaded can still be exported. Sequence order is kept as Sequences yields it.
	/// </summary>
	public static ExportRecipe ToExportRecipe(IExportRecipe export, bool forCorrection, string colorantSetName = "", string colorantSetMemo = "") => new ExportRecipe(colorantSetName, colorantSetMemo, forCorrection, export.Sequences.Select(ToExportResultSequence).ToArray());

	/// <summary>
	/// Either sample may be null, and ToExportSample then passes null on, so a sequence can carry
	/// only one of the two.
	/// </summary>
	private static ExportResultSequence ToExportResultSequence(IExportResultSequence export) => new ExportResultSequence(export.Name, export.Memo, export.Id, export.CreationDate, export.RelativeThickness, ToExportSample(export.Physical), ToExportSample(export.Predicted));

	private static ExportSample ToExportSample(IExportSample exportSample)
	{
		if (exportSample == null) 
		{
			return null;
		}

		// The gloss flag is set when at least one ordered ingredient has the Gloss type.
		var useGloss = exportSample.OrderedIngredients.Any(i => i.IngredientType == SpecifyIngredientType.Gloss);

		// A null measurement list becomes an empty array rather than null.
		var measurements = ((IExportAbstractSample)exportSample).Measurements?.Select(ToExportMeasurement).ToArray() ?? Array.Empty<ExportMeasurement>();

		var ingredients = exportSample.OrderedIngredients?.Select(ToExportIngredient).ToArray() ?? Array.Empty<ExportIngredient>();

		return new ExportSample(measurements, ingredients, useGloss);
	}

	private static ExportIngredient ToExportIngredient(IExportIngredientData export) => new ExportIngredient(export.IngredientOid, export.IngredientName, export.ProductCode, export.Comment, export.Amount);

	private static IngredientType ToExportIngredientType(SpecifyIngredientType type) => type switch
	{
		SpecifyIngredientType.Tint   => IngredientType.Tint,
		SpecifyIngredientType.Base   => IngredientType.Base,
		SpecifyIngredientType.Matt   => IngredientType.Matt,
		SpecifyIngredientType.Other  => IngredientType.Other,
		SpecifyIngredientType.Gloss  => IngredientType.Gloss,
		SpecifyIngredientType.Wax    => IngredientType.Wax,
		SpecifyIngredientType.Binder => IngredientType.Binder,
		SpecifyIngredientType.EFFECT => IngredientType.Effectpigment,
		SpecifyIngredientType.Water  => IngredientType.Water,
		_                            => throw new ArgumentOutOfRangeException(nameof(type), type, null)
	};

	private static ExportMeasurement ToExportMeasurement(IExportMeasurement exportMeasurement) => new ExportMeasurement(exportMeasurement.Oid, exportMeasurement.CreationDate, exportMeasurement.Spectra.Select(ToExportSpectrum).ToArray());

	private static ExportSpectrum ToExportSpectrum(IExportSpectrum export)
	{
		// Only over-white reflectance is exported. Single white-and-black spectra give their plain
		// over-white values, spectra that also carry SCI and SCE give their SCI over-white values,
		// and any other spectrum kind gives a default ArraySegment.
		IReadOnlyCollection<double> overWhite = export is IExportSingleWhiteAndBlackSpectrum singleWhiteAndBlack
			? singleWhiteAndBlack.OverWhite
			: export is IExportSingleWhiteAndBlackWithSciAndSceSpectrum sciAndSce
				? sciAndSce.OverWhiteSci
				: default(ArraySegment<double>);
		return new ExportSpectrum(overWhite);
	}
}
