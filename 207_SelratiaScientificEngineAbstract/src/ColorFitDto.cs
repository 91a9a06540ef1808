namespace Selratia.ScientificEngine.Abstractions;

/// <summary>Fit of the system to the target color.</summary>
/// <param name="predicted_color_spectrum">Predicted color spectrum.</param>
/// <param name="predicted_color_coordinate">Predicted color coordinates.</param>
/// <param name="target_predicted_color_delta">ΔE_00 between target and prediction.</param>
public record ColorFitDto(
    double[] predicted_color_spectrum,
    LabChDto predicted_color_coordinate,
    DeltaDto target_predicted_color_delta);
