namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>Represents the role of a measurement region on the print-test target.</summary>
public enum SubstrateRegionRole
{
    /// <summary>Colour region, printed on the primary substrate.</summary>
    Color,
    /// <summary>Contrast region, printed on the black substrate for contrast matching.</summary>
    Contrast,
    Invariant, Variant,
}
