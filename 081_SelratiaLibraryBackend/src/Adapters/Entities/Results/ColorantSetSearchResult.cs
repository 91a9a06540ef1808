/*
 * Search-result row for a colorant set. It holds identity and dates, spectrum conditions,
 * ingredients, a thickness range with its unit, viscosity with its unit, industry classification
 * and solvent name.
 */
using Selratia.Library.Backend.Abstractions.Dto;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class ColorantSetSearchResult
{
	public Guid Oid { get; set; }
	public string Name { get; set; }
	public DateTime? CreationDate { get; set; }
	public DateTime? ModificationDate { get; set; }
	/// <summary>
	/// Neither list has an initializer, so both stay null until assigned.
	/// </summary>
	public IList<SpectrumConditionsDto> SpectrumConditions { get; set; }
	public IList<ColorantSetIngredientDto> Ingredients { get; set; }
	public double? DefaultThicknessConverted {  get; set; }
	public double? MinThicknessConverted {  get; set; }
	public double? MaxThicknessConverted { get; set; }
	public double? ThicknessStepConverted { get; set; }
	public string? ThicknessUnit { get; set; }
	public double? DefaultViscosity { get; set; }
	public string? ViscosityUnit { get; set; }

	public string? Industry { get; set; }
	public string? SubIndustry { get; set; }

	public string? SolventName { get; set; }
}
