/*
 * Pairs a target Guid with batch row references; Tolerances is optional and defaults to null when
 * omitted.
 */
using Selvera.Evaluation.Application.Dtos.Responses;
using System;
using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record RetrieveJobBatchDataRequestDto
    (
        Guid TargetId,
        IReadOnlyList<BatchRowReferenceDto> BatchIds,
        IReadOnlyList<ToleranceIlluminantLimitDto>? Tolerances = null
    );
}
