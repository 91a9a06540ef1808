/*
 * Describes a product template: id, name, audit dates, a nested substrate, thickness definition,
 * weight and unit, ink quantity as an int, viscosity with unit, and print process.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ProductTemplateDetailDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public SubstrateDetailDto? Substrate { get; set; }
    public string? ThicknessDefinition { get; set; }
    public double? ThicknessWeight { get; set; }
    public string? ThicknessUnit { get; set; }
    public int? InkQuantity { get; set; }
    public double? Viscosity { get; set; }
    public string? ViscosityUnit { get; set; }
    public string? PrintProcess { get; set; }
}
