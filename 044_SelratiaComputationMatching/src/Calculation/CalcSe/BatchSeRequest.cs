/*
 * Request record pairing one batch input with its list of pigment formulation parameters.
 */
using System.Collections.Generic;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record BatchSeRequest(
	BatchInputDto BatchInput,
	List<PigmentFormulationParameterDto> Pigments);
