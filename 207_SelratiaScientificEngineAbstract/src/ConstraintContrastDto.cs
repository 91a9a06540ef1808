/*
 * Record implementing ITargetContrast that holds a target value plus lower and upper bounds.
 */
#region using

using System;

#endregion

namespace Selratia.ScientificEngine.Abstractions;

public record ConstraintContrastDto(Double target, Double lower_bound, Double upper_bound) : ITargetContrast;
