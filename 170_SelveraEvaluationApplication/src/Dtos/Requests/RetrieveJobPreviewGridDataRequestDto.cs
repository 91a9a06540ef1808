/*
 * Requests a paged preview grid from a nullable target Guid, display attribute Guids and
 * pagination details; Tolerances is optional and defaults to null.
 */
using Selvera.Evaluation.Application.Dtos.Responses;
using System;
using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record RetrieveJobPreviewGridDataRequestDto
    (
        Guid? TargetId,
        IReadOnlyList<Guid> DisplayAttributes,
        PaginationRequestDto PaginationDetails,
        IReadOnlyList<ToleranceIlluminantLimitDto>? Tolerances = null
    );
}
