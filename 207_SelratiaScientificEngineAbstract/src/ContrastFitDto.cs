namespace Selratia.ScientificEngine.Abstractions;

/// <summary>Fit of the system to the target contrast.</summary>
/// <param name="predicted_contrast_spectrum">Predicted contrast spectrum.</param>
/// <param name="predicted_contrast">ΔE_00 between target and prediction.</param>
public record ContrastFitDto(double[] predicted_contrast_spectrum, DeltaDto predicted_contrast);
