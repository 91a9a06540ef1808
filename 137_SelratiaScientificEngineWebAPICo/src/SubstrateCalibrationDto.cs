/*
 * Substrate calibration: remission and reflection-fraction arrays plus the pigment optical data.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SubstrateCalibrationDto(double[] Remissions, double[] ReflectionFractions, PigmentOpticalDataDto OpticalData);
