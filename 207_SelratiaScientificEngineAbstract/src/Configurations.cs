namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Configuration for a sample.
/// </summary>
/// <param name="topcoat_thickness">Overcoat thickness, in µm.</param>
/// <param name="target_titer">Target concentration of pigment in the end product as [g/L].</param>
/// <param name="has_optical_contact">True, if a coated transparent sample has optical contact; false, otherwise.</param>
/// <param name="thickness">Coat film thickness, in µm.</param>
public record class SampleConfigDto(double topcoat_thickness, double target_titer, bool has_optical_contact, double thickness)
{
    /// <summary>
    /// Parameterless form sets every field to zero or false, so a default configuration has zero
    /// film and topcoat thickness and no optical contact.
    /// </summary>
    public SampleConfigDto() : this(0d, 0d, false, 0d) { }
}
/// <summary>
/// Target values for optical properties of a sample.
/// </summary>
/// <param name="sample_config">The sample configuration.</param>
/// <param name="color">Interface to the target CIELAB values for the treatment of an opaque sample.</param>
/// <param name="contrast">Interface to the target contrast vector for the treatment of a transparent sample.</param>
public record class TargetDto(SampleConfigDto sample_config, ITargetColor color, ITargetContrast contrast, IMeasuredOrCalibratedSubstrate substrate);
/// <summary>
/// Rendered configuration for a sample.
/// </summary>
/// <param name="batch_amount">Amount of actual batch, in kg, L or any other measure of batch.</param>
/// <param name="dosage">How much pigment is used, in g/kg or g/L.</param>
/// <param name="by_volume">Mass or volume composition.</param>
/// <param name="max_pigment_load_in_concentrate">Percentage of maximal pigment load in the concentrate. If unknown, pass 100.</param>
public record class SampleFormulationDto(double batch_amount, double dosage, bool by_volume, double max_pigment_load_in_concentrate, bool is_volumetric)
{
    /// <summary>
    /// Parameterless form uses 100 for batch amount, dosage and maximal pigment load, the last
    /// matching the value to pass when the load is unknown, and selects mass composition with
    /// by_volume and is_volumetric both false.
    /// </summary>
    public SampleFormulationDto() : this(100d, 100d, false, 100d, false) { }
}
