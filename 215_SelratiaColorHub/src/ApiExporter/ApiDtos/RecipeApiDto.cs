/*
 * Export shape for a recipe. It holds identity, RGB, optional opacity, thickness and contrast,
 * properties, unit, components, coordinates, quality measures, spectral data and links to its
 * colour assignment and target colour. RecipeNumber is not in the constructor; it stays 0 until
 * SetRecipeNumber is called. All other values are fixed once the object is built.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class RecipeApiDto
{
	/// <summary>
	/// There are many parameters of the same type, for example deltaE2000, deltaE76, metamerism1
	/// and metamerism2, all doubles. A positional call that swaps them still compiles, so argument
	/// order is the only guard.
	/// </summary>
	public RecipeApiDto(Guid id, string name, Guid selratiaReference, Guid sampleSourceId, int? r, int? g, int? b, double? opacity,
		double? thickness, Dictionary<string, string> properties, UnitEnum unitDto,
		IList<RecipeComponentApiDto> recipeComponents, IList<ColorCoordinateApiDto> recipeCoordinates, DateTime creationDate,
		DateTime modificationDate, StatusDto status, double deltaE2000, double deltaE76, double metamerism1, double metamerism2, int sequence,
		Guid colorAssignmentId, Guid targetColorId, double[] spectralData, RecipeQualityEnum qualityEnum, MeasurementGeometryEnum measurementGeometryEnum, double? contrast, string sku)
	{
		Id = id;
		Name = name;
		SelratiaReference = selratiaReference;
		SampleSourceId = sampleSourceId;
		R = r;
		G = g;
		B = b;
		DeltaE2000 = deltaE2000;
		DeltaE76 = deltaE76;
		Opacity = opacity;
		Thickness = thickness;
		// The dictionary, lists and spectral array are stored by reference.
		Properties = properties;
		UnitDto = unitDto;
		RecipeComponents = recipeComponents;
		RecipeCoordinates = recipeCoordinates;
		CreationDate = creationDate;
		ModificationDate = modificationDate;
		Status = status;
		Metamerism1 = metamerism1;
		Metamerism2 = metamerism2;
		Sequence = sequence;
		ColorAssignmentId = colorAssignmentId;
		TargetColorId = targetColorId;
		SpectralData = spectralData;
		QualityEnum = qualityEnum;
		MeasurementGeometryEnum = measurementGeometryEnum;
		Contrast = contrast;
		Sku = sku;
	}

	/// <summary>
	/// The only way to set RecipeNumber after construction.
	/// </summary>
	public void SetRecipeNumber(int number)
	{
		RecipeNumber = number;
	}

	public Guid Id { get; }
	public Guid SelratiaReference { get; }
	public Guid ColorAssignmentId { get; }
	public Guid TargetColorId { get; }
	public Guid SampleSourceId { get; }
	public string Name { get; }
	public string Sku { get; }
	public int RecipeNumber { get; private set; }
	/// <summary>
	/// The RGB channels are nullable, so a recipe may have no RGB values.
	/// </summary>
	public int? R { get; }
	public int? G { get; }
	public int? B { get; }
	public double DeltaE2000 { get; }
	public double DeltaE76 { get; }
	public double? Opacity { get; }
	public double? Thickness { get; }
	public double? Contrast { get; }
	/// <summary>
	/// A flat string-to-string map, unlike the typed RecipePropertyApiDto.
	/// </summary>
	public Dictionary<string, string> Properties { get; }
	public UnitEnum UnitDto { get; }
	public IList<RecipeComponentApiDto> RecipeComponents { get; }
	public IList<ColorCoordinateApiDto> RecipeCoordinates { get; }
	public DateTime ModificationDate { get; }
	public DateTime CreationDate { get; }
	public StatusDto Status { get; }
	public double Metamerism1 { get; }
	public double Metamerism2 { get; }
	public int Sequence { get; }
	/// <summary>
	/// A one-dimensional array, while ColorApiDto keeps spectral data as a jagged array.
	/// </summary>
	public double[] SpectralData { get; }
	public RecipeQualityEnum QualityEnum { get; }
	public MeasurementGeometryEnum MeasurementGeometryEnum { get; }
}
