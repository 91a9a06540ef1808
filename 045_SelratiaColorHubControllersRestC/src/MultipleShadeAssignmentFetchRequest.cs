/*
 * Pairs one product GUID with a list of color GUIDs. The constructor stores the list reference it
 * is given, not a copy.
 */
using System.Collections.Generic;
using System;

namespace Selratia.ColorHub.Controllers.RestControllers;

public class MultipleShadeAssignmentFetchRequest
{
    public MultipleShadeAssignmentFetchRequest(Guid productId, List<Guid> colorIds)
    {
        ProductId = productId;
        ColorIds = colorIds;
    }

    public Guid ProductId { get; set; }
    public List<Guid> ColorIds { get; set; }
}
