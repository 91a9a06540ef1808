/*
 * Immutable record holding one attribute type's limits: lower bounds are nullable, upper bounds
 * are always present, plus per-illuminant parameters.
 */
using System;
using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Dtos;

public record TemplateLimitDeltaDto(
    Guid AttributeTypeOid,
    string AttributeTypeDisplayText,
    double? LowerOuter,
    double? LowerInner,
    double UpperInner,
    double UpperOuter,
    IReadOnlyList<TemplateIlluminantLimitParameterDto> Parameters);
