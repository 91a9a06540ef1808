/*
 * Recipe record with an identifier, an optional name and an optional last result.
 */
using System;

namespace Selratia.Produce.Cq.Entities.Result;

public class CQRecipe
{
    public Guid Oid { get; set; }

    public CQResult? LastSequence { get; set; }

    public string? Name { get; set; }
}
