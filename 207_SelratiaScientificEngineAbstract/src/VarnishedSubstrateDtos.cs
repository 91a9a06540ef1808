/*
 * Varnished-substrate calibration input pairs each ink substrate config with a remission array
 * under one geometry. The result returns substrates together with their predictions.
 */
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions;

public record VarnishedSubstrateMeasurementDto(
    InkSubstrateConfigDto config,
    double[] remission);

public record VarnishedSubstrateCalibrationInputDto(
    Geometry geometry,
    List<VarnishedSubstrateMeasurementDto> measurements);

public record VarnishedSubstrateCalibrationResultDto(
    List<InkSubstrateDto> substrates,
    List<InkSubstratePredictionResultDto> predictions);
