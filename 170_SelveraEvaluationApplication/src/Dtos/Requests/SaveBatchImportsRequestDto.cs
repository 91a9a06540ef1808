/*
 * Request to save imported colors, given by id, for one job and target.
 */
using System;
using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record SaveBatchImportsRequestDto(IReadOnlyList<Guid> ImportColorIds, Guid JobId, Guid TargetId);
}
