/*
 * Bundles an optical-data calculation result with the warnings gathered alongside it.
 */
using Selratia.Domain;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation;

public record SelratiaOpticalDataCalculationResultDto(OpticalDataCalculationResultDto OpticalDataCalculationResultDto, List<ColibriWarning> Warnings);
