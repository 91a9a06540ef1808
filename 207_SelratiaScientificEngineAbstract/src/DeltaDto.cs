namespace Selratia.ScientificEngine.Abstractions;


/// <summary>
/// Represents the difference between the current and target colour in CIELAB space
/// </summary>
/// <param name="L">L value</param>
/// <param name="C">C value</param>
/// <param name="h">h value</param>
/// <param name="e">e value</param>
public record DeltaDto(double L, double C, double h, double e)
{
}
