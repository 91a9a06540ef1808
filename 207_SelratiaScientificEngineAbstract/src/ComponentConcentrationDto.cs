namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Represents a component with its concentration, indexed by position.
    /// </summary>
    public record ComponentConcentrationDto(int index, double concentration);
}
