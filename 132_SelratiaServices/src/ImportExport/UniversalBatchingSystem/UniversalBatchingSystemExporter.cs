/*
 * Writes one recipe to a stream in the universal batching system format. WriteToStreamAsync first
 * loads the recipe's colorant set, if it has one, to update product codes and to take the set's
 * name and memo. It then maps the recipe through ImportExportDtoMapper and hands the result to the
 * tools-level exporter.
 */
#nullable disable
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ToolsUniversalBatchingSystemExporter = Selratia.ImportExportTools.Abstractions.Interfaces.UniversalBatchingSystem.IUniversalBatchingSystemExporter;

namespace Selratia.Services.ImportExport.UniversalBatchingSystem;

public class UniversalBatchingSystemExporter : IUniversalBatchingSystemExporter
{
	private IColibriLoggerSingleton                     logger;
	private IColorantSetRepository                     colorantSetRepository;
	private IProductCodeUpdateHandler                  productCodeUpdateHandler;
	private ToolsUniversalBatchingSystemExporter importExportUniversalBatchingSystem;

	public UniversalBatchingSystemExporter(IColibriLoggerSingleton logger, IColorantSetRepository colorantSetRepository, IProductCodeUpdateHandler productCodeUpdateHandler, ToolsUniversalBatchingSystemExporter importExportUniversalBatchingSystem)
	{
		this.logger                  = logger;
		this.colorantSetRepository   = colorantSetRepository;
		this.productCodeUpdateHandler = productCodeUpdateHandler;
		this.importExportUniversalBatchingSystem = importExportUniversalBatchingSystem;
	}

	public async Task WriteToStreamAsync(Stream outputStream, bool forCorrection, IExportRecipe recipe, IProgress<Domain.ProgressInformation> progress, CancellationToken cancellationToken)
	{
		// This map is created fresh for each call and is filled by UpdateProductCodes.
		var productCodeMap = new Dictionary<Guid, ProductCodeMap>();

		try
		{
			string colorantSetName = "";
			string colorantSetMemo = "";

			// An empty colorant set oid skips the lookup and the product code update, and the
			// export goes on with an empty name and memo.
			if (recipe.ColorantSetOid != Guid.Empty)
			{
				var colorantSetOid = recipe.ColorantSetOid;

				var colorantSet = colorantSetRepository.GetSingleRecipe(colorantSetOid, cancellationToken);

				// A colorant set that cannot be loaded is only logged. The export still runs,
				// without product code updates and with an empty name and memo.
				if (colorantSet == null)
				{
					logger.InfoFormat("Could not load ColorantSet '{0}' and therefore cannot update ProductCodes.", colorantSetOid);
				}
				else
				{
					productCodeUpdateHandler.UpdateProductCodes(productCodeMap, colorantSet, recipe, progress, cancellationToken);
					colorantSetName = colorantSet.Name;
					colorantSetMemo = colorantSet.Memo;
				}
			}

			var exportRecipe = ImportExportDtoMapper.ToExportRecipe(recipe, forCorrection, colorantSetName, colorantSetMemo);

			await importExportUniversalBatchingSystem.WriteToStreamAsync(outputStream, exportRecipe, cancellationToken);
		}
		catch (Exception e)
		{
			// Any failure, including cancellation, is logged under the WriteToStream tag and
			// rethrown to the caller.
			logger.Error("WriteToStream", e);
			throw;
		}
	}
}
