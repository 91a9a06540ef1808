/*
 * Immutable request record bundling new concentrations, the current batch, pigment formulation
 * parameters and an integer optimization mode; record equality compares the array and list by
 * reference, not by content.
 */
using System.Collections.Generic;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record BatchCorrectionSeRequest(
	double[] NewConcentration,
	BatchInputDto CurrentBatch,
	List<PigmentFormulationParameterDto> Pigments,
	int OptimizationMode);
