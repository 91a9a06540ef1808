/*
 * Exports one recipe to a fluid dosing system stream. If the recipe refers to a colorant set, the
 * set is loaded first and the product code updater rewrites the recipe's ingredient codes to match
 * it. The recipe is then mapped to an export DTO together with the set's name and memo, and handed
 * to the tools-layer exporter, which writes the stream. The product code cache is created anew on
 * each call, so no state is shared between exports. Any exception is logged and rethrown
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;
using Selratia.ImportExportTools.Abstractions.Interfaces;

namespace Selratia.Services.ImportExport.FluidDosingSystem
{
  public class FluidDosingSystemExporter : IFluidDosingSystemExporter
  {
    private IColibriLoggerSingleton logger;
    private IColorantSetRepository colorantSetRepository;
    private IProductCodeUpdateHandler productCodeUpdateHandler;
    private ImportExportTools.Abstractions.Interfaces.FluidDosingSystem.IFluidDosingSystemExporter importExportFluidDosingSystem;

    public FluidDosingSystemExporter(
      IColibriLoggerSingleton logger,
      IColorantSetRepository colorantSetRepository,
      IProductCodeUpdateHandler productCodeUpdateHandler,
      ImportExportTools.Abstractions.Interfaces.FluidDosingSystem.IFluidDosingSystemExporter
        importExportFluidDosingSystem)
    {
      this.logger = logger;
      this.colorantSetRepository = colorantSetRepository;
      this.productCodeUpdateHandler = productCodeUpdateHandler;
      this.importExportFluidDosingSystem = importExportFluidDosingSystem;
    }

    public async Task WriteToStreamAsync(
      Stream outputStream,
      bool forCorrection,
      IExportRecipe recipe,
      IProgress<ProgressInformation> progress,
      CancellationToken cancellationToken)
    {
      // A new cache on each call means the colorant set's product code map is built at most once
      // for this export and then dropped.
      var productCodeMapCache = new Dictionary<Guid, ProductCodeMap>();
      try
      {
        // Name and memo stay empty if the recipe has no colorant set or the set cannot be loaded;
        // the export still goes ahead, just without product code updates.
        var colorantSetName = "";
        var colorantSetMemo = "";
        if (recipe.ColorantSetOid != Guid.Empty)
        {
          var colorantSetOid = recipe.ColorantSetOid;
          var colorantSet =
            await colorantSetRepository.GetSingleRecipeAsync(colorantSetOid, cancellationToken);
          if (colorantSet == null)
          {
            logger.InfoFormat(
              "Could not load ColorantSet '{0}' and therefore cannot update ProductCodes.",
              colorantSetOid);
          }
          else
          {
            // This must run before ToExportRecipe, because the updater writes new codes through
            // the recipe's ingredient setters. Its bool result is not checked here. If the set's
            // Oid differs from recipe.ColorantSetOid, the updater throws, and the catch below logs
            // and rethrows that exception.
            productCodeUpdateHandler.UpdateProductCodes(
              productCodeMapCache,
              colorantSet,
              recipe,
              progress,
              cancellationToken);
            colorantSetName = colorantSet.Name;
            colorantSetMemo = colorantSet.Memo;
          }
        }

        var exportRecipe =
          ImportExportDtoMapper.ToExportRecipe(
            recipe,
            forCorrection,
            colorantSetName,
            colorantSetMemo);

        await importExportFluidDosingSystem.WriteToStreamAsync(
          outputStream,
          exportRecipe,
          cancellationToken);
      }
      catch (Exception e)
      {
        // The bare throw keeps the original stack trace. Cancellation exceptions pass through here
        // as well and get logged as errors.
        logger.Error("WriteToStream", e);
        throw;
      }
    }
  }
}
