using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Produce.Cq.Entities.Common.Models;

/// <summary>
/// One ingredient as the Color Quality result parameters read it: the members their property paths
/// name (Conentration is the stored spelling of the fixed concentration).
/// </summary>
public class CQIngredient
{
    public Guid IngredientOid { get; set; }
    public CQIngredientTypeEnum? Type { get; set; }
    public string? Name { get; set; }
    public decimal Price { get; set; }
    public bool InCalculation { get; set; }
    public bool Mandatory { get; set; }
    public double LowConcLimit { get; set; }
    public double UpperConcLimit { get; set; }
    public bool Pot1 { get; set; }
    public bool Pot2 { get; set; }
    public bool Pot3 { get; set; }
    public bool Fix { get; set; }
    public double Conentration { get; set; }
    public double? InStockAmount { get; set; }
    public double PasteConcentration { get; set; }
    public double FormulationConcentration { get; set; }
    public double Density { get; set; }
    public double HeavyInkAmount { get; set; }
    public double PasteInkAmount { get; set; }
    public double PrInkAmount { get; set; }
    public bool UseLeftoverAsColorant { get; set; }
    public bool? FixFormulationConcentration { get; set; }
}
