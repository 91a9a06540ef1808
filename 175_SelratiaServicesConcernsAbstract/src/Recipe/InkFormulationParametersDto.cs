/*
 * Mutable holder for ink formulation options: two flags, an optional weight and a weight mode
 * string.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public class InkFormulationParametersDto
{
    public bool IsPrintReady { get; set; }
    public bool IsViscosityOn { get; set; }
    public double? Weight { get; set; }
    /// <summary>
    /// No constructor sets this, so it stays null until assigned.
    /// </summary>
    public string WeightMode { get; set; }
}
