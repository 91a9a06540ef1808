/*
 * Carries a calculation status, an optional calculation id and an error message that defaults to
 * null.
 */
using System;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record OpticalDataCalculationResponseDto(OpticalDataCalculationStatusDto Status, Guid? CalculationId, string? ErrorMessage = null);
