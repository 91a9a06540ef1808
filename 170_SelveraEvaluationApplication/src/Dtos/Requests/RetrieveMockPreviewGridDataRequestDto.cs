/*
 * Requests a paged mock preview grid by template Guid and display attribute Guids, and has no
 * tolerances parameter.
 */
using System;
using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record RetrieveMockPreviewGridDataRequestDto
    (
        Guid TemplateId,
        IReadOnlyList<Guid> DisplayAttributes,
        PaginationRequestDto PaginationDetails
    );
}
