namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents a ingredient type.
/// </summary>
public enum IngredientType
{
#pragma warning disable CS1591
    /// <summary>
    /// Members take implicit values 0 to 3, so reordering changes the numeric value.
    /// </summary>
    Binder,
    White,
    Black,
    Colorant,
    Ink, Mixer, LightnessAdjuster, SaturationAdjuster,
#pragma warning restore CS1591
}
