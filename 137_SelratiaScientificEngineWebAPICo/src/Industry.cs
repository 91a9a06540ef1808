namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents industry that determine specific behavior of a specific feature.
/// </summary>
public enum Industry
{
#pragma warning disable CS1591
    /// <summary>
    /// Values are implicit from 0; the prefix before the underscore groups ink and paint
    /// industries.
    /// </summary>
    Ink_FlexoGravure,
    Ink_Offset,
    Ink_Packaging,
    Ink_ScreenPrinting,
    Paint_Automotive,
    Paint_CoilCoatings,
    Paint_IndustrialCoatings,
    Paint_MarineProtective,
    Paint_ArchitecturalDecorative,
    Paint_PowderCoatings,
    Paint_WoodCoatings
#pragma warning restore CS1591
}
