/*
 * Declares one product code update in three overloads: for an export recipe interface, for a job
 * Result, or for a SlimRecipe. Each overload takes a cache of product code maps keyed by Guid, a
 * colorant set, progress reporting and a cancellation token. Each returns a bool, and the caller
 * owns the dictionary it passes in.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.ImportExport;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Services.ImportExport;

public interface IProductCodeUpdateHandler
{
  bool UpdateProductCodes(
    Dictionary<Guid, ProductCodeMap> productCodeMapCache,
    ColorantSet colorantSet,
    IExportRecipe recipe,
    IProgress<ProgressInformation> progress,
    CancellationToken cancellationToken
  );

  bool UpdateProductCodes(
    Dictionary<Guid, ProductCodeMap> productCodeMapCache,
    ColorantSet colorantSet,
    Result recipe,
    IProgress<ProgressInformation> progress,
    CancellationToken cancellationToken
  );

  bool UpdateProductCodes(
    Dictionary<Guid, ProductCodeMap> productCodeMapCache,
    ColorantSet colorantSet,
    SlimRecipe slimRecipe,
    IProgress<ProgressInformation> progress,
    CancellationToken cancellationToken
  );
}
