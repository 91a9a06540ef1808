/*
 * Supplies the display texts of the Color Quality entities as static string properties, each named
 * after its key and resolving that key through Literals.Instance.GetLiteral at the moment it is
 * read. Every property is expression-bodied, so nothing is cached here and a reader always gets
 * whatever text the literals give at that time. Consumers that find a property by the name passed
 * with the resource type rely on each property name matching its literal key exactly.
 */
namespace Selratia.Produce.Cq.Localization;

/// <summary>
/// Display texts of the Color Quality entities in the form DisplayAttribute reads through its
/// ResourceType: one static property per display key, each text looked up in the literals. The
/// Key_ constants give a property's name for use in attribute arguments.
/// </summary>
public static class Localization
{
    /// <summary>
    /// Holds the string "Name_Data_Group" as a compile-time constant, so it can appear in attribute
    /// arguments where a property read is not allowed; nameof keeps it in step if the property is
    /// renamed.
    /// </summary>
    public const string Key_Name_Data_Group = nameof(Name_Data_Group);

    /// <summary>
    /// nameof passes the property's own name as the lookup key, so renaming a property also changes
    /// the key it asks the literals for.
    /// </summary>
    public static string Name_Data_Group => Literals.Instance.GetLiteral(nameof(Name_Data_Group));

    public static string IngredientOid => Literals.Instance.GetLiteral(nameof(IngredientOid));
    public static string IngredientType => Literals.Instance.GetLiteral(nameof(IngredientType));
    public static string IngredientGroupId => Literals.Instance.GetLiteral(nameof(IngredientGroupId));
    public static string Name => Literals.Instance.GetLiteral(nameof(Name));
    public static string ColorGroup => Literals.Instance.GetLiteral(nameof(ColorGroup));
    public static string DisplayColorOverWhiteBlack => Literals.Instance.GetLiteral(nameof(DisplayColorOverWhiteBlack));
    public static string Price => Literals.Instance.GetLiteral(nameof(Price));
    public static string InCalculation => Literals.Instance.GetLiteral(nameof(InCalculation));
    public static string Mandatory => Literals.Instance.GetLiteral(nameof(Mandatory));
    public static string LowConcLimit => Literals.Instance.GetLiteral(nameof(LowConcLimit));
    public static string UpperConcLimit => Literals.Instance.GetLiteral(nameof(UpperConcLimit));
    public static string Pot1 => Literals.Instance.GetLiteral(nameof(Pot1));
    public static string Pot2 => Literals.Instance.GetLiteral(nameof(Pot2));
    public static string Pot3 => Literals.Instance.GetLiteral(nameof(Pot3));
    public static string Fix => Literals.Instance.GetLiteral(nameof(Fix));
    public static string FixConc => Literals.Instance.GetLiteral(nameof(FixConc));
    public static string InStockAmount => Literals.Instance.GetLiteral(nameof(InStockAmount));
    public static string PasteConcentration => Literals.Instance.GetLiteral(nameof(PasteConcentration));
    public static string FormulationConcentration => Literals.Instance.GetLiteral(nameof(FormulationConcentration));
    public static string Density => Literals.Instance.GetLiteral(nameof(Density));
    public static string HeavyInkAmount => Literals.Instance.GetLiteral(nameof(HeavyInkAmount));
    public static string PasteInkAmount => Literals.Instance.GetLiteral(nameof(PasteInkAmount));
    public static string Sequence => Literals.Instance.GetLiteral(nameof(Sequence));
    public static string PrInkAmount => Literals.Instance.GetLiteral(nameof(PrInkAmount));
    public static string UseLeftoverAsColorant => Literals.Instance.GetLiteral(nameof(UseLeftoverAsColorant));
    public static string FixFormulationConcentration => Literals.Instance.GetLiteral(nameof(FixFormulationConcentration));
}
