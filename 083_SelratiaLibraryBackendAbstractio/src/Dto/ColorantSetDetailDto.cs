/*
 * Two DTOs describe a colorant set and its ingredients. The set carries industry and sub-industry
 * as plain strings, nullable spectrum conditions, an ingredient list, default, minimum, maximum
 * and step thickness values, a default viscosity, units and a solvent name. Each ingredient
 * repeats its own spectrum conditions alongside a concentration range and several flags.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ColorantSetDetailDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string? Industry { get; set; }
    public string? SubIndustry { get; set; }
    public IList<SpectrumConditionsDto>? SpectrumConditions { get; set; }
    public IList<ColorantSetIngredientDto>? Ingredients { get; set; }
    public double? DefaultThicknessConverted { get; set; }
    public double? MinThicknessConverted { get; set; }
    public double? MaxThicknessConverted { get; set; }
    public double? ThicknessStepConverted { get; set; }
    public string? ThicknessUnit { get; set; }
    public double? DefaultViscosity { get; set; }
    public string? ViscosityUnit { get; set; }
    public string? SolventName { get; set; }
}

/// <summary>
/// Ingredient type, product code, concentration limits and all flags are nullable, so an ingredient
/// may carry only its id and name.
/// </summary>
public class ColorantSetIngredientDto
{

    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public string? DisplayName { get; set; }
    public string? ColorPreview { get; set; }
    public string? Type { get; set; }
    public string? ProductCode { get; set; }
    public double? MinConc { get; set; }
    public double? MaxConc { get; set; }
    public bool? IsDefault { get; set; }
    public bool? IsApproved { get; set; }
    public bool? IsWhite { get; set; }
    public bool? IsBlack { get; set; }
    public List<SpectrumConditionsDto>? SpectrumConditions { get; set; }
}
