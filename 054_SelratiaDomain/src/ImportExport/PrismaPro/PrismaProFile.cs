/*
 * File-level settings for a formula file. They cover the formula type and set and the creation
 * date, with a unit name, type and ratio for formula quantities and a second such group for
 * colorant prices. A free comment and the surcharge and VAT percentage of the price calculation
 * model are also kept here.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.PrismaPro;

public class PrismaProFile : ModelBase
{
	public FormulaType FormulaType { get; set; }
	public FormulaSet FormulaSet { get; set; }
	public DateTime CreationDate { get; set; }
	public UnitSpecificationName FormulaQuantityUnitSpecificationName { get; set; }
	public UnitSpecificationType FormulaQuantityUnitSpecificationType { get; set; }
	public decimal FormulaQuantityUnitRatio { get; set; }
	public string Comment { get; set; }
	public decimal PriceCalculationModelSurcharge { get; set; }
	public decimal PriceCalculationModelVatPercentage { get; set; }
	public UnitSpecificationName ColorantPriceUnitSpecificationName { get; set; }
	public UnitSpecificationType ColorantPriceUnitSpecificationType { get; set; }
	public decimal ColorantPriceUnitRatio { get; set; }
}
