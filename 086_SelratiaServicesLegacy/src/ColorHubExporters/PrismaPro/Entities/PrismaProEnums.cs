namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

using Selratia.Framework.Enum;

/// <summary>
/// The StringValue text is what gets written for each unit; the enum member names are not used as
/// the output text.
/// </summary>
public enum CanSizeUnit
{
    [StringValue("KG")] KG,
    [StringValue("GR")] GR,
    [StringValue("MG")] MG,
    [StringValue("LT")] LT,
    [StringValue("ML")] ML
}

/// <summary>
/// Colorants can be DISPENSED or MANUAL.<br />Dispensed colorants are automatically chose manual colorants are not.
/// </summary>
public enum ColorantKind
{
    [StringValue("DISPENSED")] DISPENSED,
    [StringValue("MANUAL")] MANUAL
}

/// <summary>
/// The written values are mixed case ("Collection", "Customer", "Order") while the member names are
/// upper case, so rely on StringValue and not on the names.
/// </summary>
public enum FormulaKind
{
    /// <summary>
    /// The formula results in a collection or part (aka formula) that can be used by more than 1 client.
    /// </summary>
    [StringValue("Collection")] COLLECTION,

    /// <summary>
    /// The formula results in a formula that is client based.
    /// </summary>
    [StringValue("Customer")] CUSTOMER,

    /// <summary>
    /// The formula results in a formula that is used for a single order.<br />Use a CLIENT code in the Client column of formulaKind.txt to link an order to the formula
    /// </summary>
    [StringValue("Order")] ORDER
}

/// <summary>
/// Prisma Pro supports multiple formula types and recipes CAN to have multiple formulas.
/// </summary>
public enum FormulaSet
{
    /// <summary>
    /// The formula is a standard dispense formula with a precise volume
    /// </summary>
    [StringValue("COMPLETE")] COMPLETE,

    /// <summary>
    /// The formula has no set volume - the dispensing machine can decide the quantity based on a selection of colorants and containers
    /// </summary>
    [StringValue("SELECTION")] SELECTION,

    /// <summary>
    /// The formula has no set volume - prices are associated to colorants and the dispensing machine will decide the quantity of colorants based on the price
    /// </summary>
    [StringValue("PRICES")] PRICES
}

/// <summary>
/// ORDER is also a member of FormulaKind; the two enums are separate code lists and their values do
/// not map onto each other.
/// </summary>
public enum FormulaType
{
    [StringValue("STANDARD")] STANDARD,
    [StringValue("OWN")] OWN,
    [StringValue("ORDER")] ORDER
}
