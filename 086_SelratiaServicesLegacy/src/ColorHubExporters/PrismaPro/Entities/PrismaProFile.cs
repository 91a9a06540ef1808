/*
 * Holds the file-level settings of a PrismaPro file: formula type and set, creation date, the
 * formula quantity unit and ratio, a comment, surcharge and VAT percentage, and the colourant
 * price unit and ratio. Its twelve properties line up with the twelve value lines that
 * Hash7SettingsWriter emits, but that writer formats them from its own parameters and does not use
 * this class.
 */
using System;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

public class PrismaProFile
{
    public FormulaType FormulaType { get; set; }
    public FormulaSet FormulaSet { get; set; }
    public DateTime CreationDate { get; set; }
    public UnitSpecificationName FormulaQuantityUnitSpecificationName { get; set; }
    public UnitSpecificationType FormulaQuantityUnitSpecificationType { get; set; }
    public decimal FormulaQuantityUnitRatio { get; set; }
    public string? Comment { get; set; }
    public decimal PriceCalculationModelSurcharge { get; set; }
    public decimal PriceCalculationModelVatPercentage { get; set; }
    public UnitSpecificationName ColorantPriceUnitSpecificationName { get; set; }
    public UnitSpecificationType ColorantPriceUnitSpecificationType { get; set; }
    public decimal ColorantPriceUnitRatio { get; set; }
}
