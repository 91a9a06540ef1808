using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader;
using Selratia.Services.Legacy.ColorHubExporters.PrismaPro.WritersV401;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using Selratia.Domain;


namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro
{
    public class PrismaProExporter : IPrismaProExporter
    {
        private readonly IFolderRepository folderRepository;
        private readonly IResultRepository resultRepository;
        private readonly ICanDataRepository canDataRepository;
        private readonly ColibriRecipeLoader colibriRecipeLoader;

        public PrismaProExporter(IFolderRepository folderRepository, IResultRepository resultRepository, 
            ICanDataRepository canDataRepository, ColibriRecipeLoader colibriRecipeLoader)
        {
            this.folderRepository = folderRepository;
            this.resultRepository = resultRepository;
            this.canDataRepository = canDataRepository;
            this.colibriRecipeLoader = colibriRecipeLoader;
        }

        /// <summary>
        /// This method loads the cans and recipes of the given folders and writes the recipes
        /// as .sdf-data into <paramref name="prismaProStream"/> while they are being loaded.
        /// <p/>
        /// It returns a <see cref="System.Tuple"/> where Item1 is the number of written recipes and Item2 the number of rejected recipes, 
        /// or (-1, 0) if loading or writing failed.
        /// The returned data may only be valid for successfull writes.
        /// </summary>
        public async Task<Tuple<int,int>> ExportRecipes(IList<Guid> recipeFolderOids, IList<Guid> canFolderOids,
            StreamWriter prismaProStream, Stream rejectedRecipesStream, UnitSpecificationName unitSpecificationName,
            UnitSpecificationType unitSpecificationType, double ratio, double minimalDosageAmount, IProgress<ProgressInformation> progress, CancellationToken cT,
            string folderIgnorePrefix)
        {
            // StartNew with an async lambda returns a task of a task, so the double await is
            // needed to wait for the export itself rather than only its start.
            return await await Task.Factory.StartNew(async () =>
            {
                Tuple<int, int> counters;
                // The cache is shared by the loader and the writer, and disposal waits until both
                // have finished or the method has returned early.
                using (var colibriDataCache = new SelratiaReader.SelratiaDataCache())
                {
                    // All cans must be loaded before the recipes, because the recipe loader and
                    // the writer look cans up in the same cache.
                    await colibriRecipeLoader.LoadAllCansAsync(canFolderOids, folderRepository, canDataRepository,
                            colibriDataCache.CanList, cT, "x").ConfigureAwait(false);

                    // The loader and the writer run concurrently: the loader fills the cache while
                    // the writer streams recipes out of it.
                    var colibriRecipeLoaderTask = colibriRecipeLoader.LoadRecipesAsync(colibriDataCache, recipeFolderOids, folderRepository, resultRepository, true, rejectedRecipesStream, progress, cT, folderIgnorePrefix);

                    using var writerCts = CancellationTokenSource.CreateLinkedTokenSource(cT);
                    var prismaProWriterTask = SdfWriterV401.WriteSdfFile(
                        colibriDataCache, prismaProStream, rejectedRecipesStream, unitSpecificationName,
                        unitSpecificationType, ratio, progress, writerCts.Token);

                    // Only the first task to finish is checked for a fault; a fault in the later
                    // task surfaces through the awaits below as an exception rather than as (-1,
                    // 0).
                    var finishedTask = await Task.WhenAny(colibriRecipeLoaderTask, prismaProWriterTask).ConfigureAwait(false);
                    // A failed loader never completes the buffer, so the writer is stopped and
                    // awaited before the cache is disposed.
                    if (finishedTask == colibriRecipeLoaderTask && colibriRecipeLoaderTask.IsFaulted)
                    {
                        writerCts.Cancel();
                        try
                        {
                            await prismaProWriterTask.ConfigureAwait(false);
                        }
                        catch (OperationCanceledException)
                        {
                        }
                    }
                    if (finishedTask.IsFaulted)
                        return Tuple.Create(-1, 0);

                    // The writer result supplies the counters, written recipes first and rejected
                    // recipes second.
                    counters = await prismaProWriterTask.ConfigureAwait(false);
                    await colibriRecipeLoaderTask.ConfigureAwait(false);
                }

                return counters;
            }, cT).ConfigureAwait(false);
        }

    }
}
