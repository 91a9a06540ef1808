namespace Selratia.ScientificEngine.Abstractions;

/// <summary>
/// Transfer Object of a physical sample.
/// </summary>
/// <param name="sample_config">The sample configuration.</param>
/// <param name="component_concentrations">The concentrations of the samples' components in mol/L.</param>
/// <param name="number_of_measurements">The number of colorimeter readings from the base of the sample.</param>
/// <param name="measured_color_spectrum">
/// The vector of color reflectances measured from above an opaque sample and stored in the input port. The
/// sample thickness must be provided from the configuration.
/// </param>
/// <param name="measured_contrast_spectrum">
/// The vector of contrast transmittances measured from above and below a transparent sample at equal thickness and stored
/// in the input port.
/// </param>
/// <param name="substrate">The calibrated substrate.</param>
/// <param name="weight">The total amount of formulation as providing the given composition, in kg.</param>
public record class SePhysicalSampleDto(
    SampleConfigDto sample_config,
    double[] component_concentrations,
    int number_of_measurements,
    double[] measured_color_spectrum,
    double[] measured_contrast_spectrum,
    IMeasuredOrCalibratedSubstrate substrate,
    double weight
) { }
