namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the ingredient set type.
/// </summary>
public enum IngredientSetType
{
#pragma warning disable CS1591
    /// <summary>
    /// Members take implicit values 0 and 1, so reordering changes the numeric value.
    /// </summary>
    Basic,
    PrintReady,
    WithoutViscosity, WithViscosity,
#pragma warning restore CS1591
}
