using Selratia.Framework.Enum;

namespace Selratia.Domain.ImportExport.PrismaPro;

/// <summary>
/// The codes mix letter case, for example "ml" and "Liter", so the stored text has to match exactly
/// as written.
/// </summary>
public enum UnitSpecificationName
{
    /// <summary>
    /// Colorant dosing will be measured in ml  
    /// </summary>
    [StringValue("ml")]
    ML,
    /// <summary>
    /// Colorant dosing will be measured in l  
    /// </summary>
    [StringValue("Liter")]
    LITER,
    /// <summary>
    /// Colorant dosing will be measured in kg  
    /// </summary>
    [StringValue("kg")]
    KG,
    /// <summary>
    /// Colorant dosing will be measured in gram  
    /// </summary>
    [StringValue("gram")]
    GRAM,
    /// <summary>
    /// Colorant dosing will be measured in shots  
    /// </summary>
    [StringValue("Shots")]
    SHOTS,
    /// <summary>
    /// OTHER is the only member without a summary.
    /// </summary>
    [StringValue("OTHER")]
    OTHER,
    Ounce,
    // PrismaPro settings: the kind of colour card the recipes are written for
    [StringValue("Coverage")]
    Coverage,
    [StringValue("Delta")]
    Delta,
    [StringValue("Fan")]
    Fan,
    [StringValue("Deck")]
    Deck,
    [StringValue("Generic")]
    Generic
}
