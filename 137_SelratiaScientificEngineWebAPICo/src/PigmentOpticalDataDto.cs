/*
 * Optical arrays for one pigment; Tau and Omega are required, and the other four arrays may be
 * null.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record PigmentOpticalDataDto(
    double[] Tau,
    double[] Omega,
    double[]? ConcentrationCorrection,
    double[]? Lambda,
    double[]? GF,
    double[]? GB
    );
