namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the ink substrate type.
/// </summary>
public enum InkSubstrateType
{
#pragma warning disable CS1591
    /// <summary>
    /// Members take implicit values 0 to 4, so reordering changes the numeric value.
    /// </summary>
    Coated,
    Metallic,
    Uncoated,
    BlackCoated,
    BlackUncoated,
    White, Black, WhiteNonMetallic, BlackNonMetallic, Variable,
#pragma warning restore CS1591
}
