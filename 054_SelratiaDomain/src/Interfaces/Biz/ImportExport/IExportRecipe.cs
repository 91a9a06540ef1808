/*
 * Export view of a recipe: colorant set and result Guids plus its result sequences.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportRecipe
{
    Guid ColorantSetOid { get; }

    Guid ResultOid { get; }

    IReadOnlyCollection<IExportResultSequence> Sequences { get; }
}
