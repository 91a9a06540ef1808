/*
 * Converts classic brands into the brand-and-design form by walking a source folder tree and
 * mirroring it under a target folder. The public entry first scans the whole source tree for brand
 * names repeated within a folder and aborts if any exist. It then stores the root target in
 * async-local state and recurses, converting each folder's brands before creating matching target
 * subfolders and descending into them. Each brand is converted and, unless this is a dry run,
 * saved into the target folder; per-brand failures are logged and skipped, while cancellation
 * stops the run. Progress goes to the optional progress sink and to the log view model.
 */
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.C15;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.ConversionTools.ClassicBrandConversion.Services;

public class ClassicBrandConversionUiService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IClassicBrandToBrandAndDesignConverter classicBrandToBrandAndDesignConverter;
    private readonly IBrandRepository brandRepository;
    private readonly IBrandAndDesignService brandAndDesignService;
    private readonly IFolderRepository folderRepository;
    private readonly IObjectFactory objectFactory;
    private readonly Domain.Interfaces.Factory.IFolderFactory folderFactory;
    /// <summary>
    /// Holds the root target folder of the current run. AsyncLocal keeps the value within the async
    /// flow of the call that set it, so recursive calls see it while a run started from another
    /// flow keeps its own.
    /// </summary>
    private readonly AsyncLocal<Guid> rootTargetFolderOid = new AsyncLocal<Guid>();

    public ClassicBrandConversionUiService(IColibriLoggerSingleton logger,
        IClassicBrandToBrandAndDesignConverter classicBrandToBrandAndDesignConverter, IBrandRepository brandRepository,
        IBrandAndDesignService brandAndDesignService, IFolderRepository folderRepository, 
        IObjectFactory objectFactory, Domain.Interfaces.Factory.IFolderFactory folderFactory)
    {
        this.logger = logger;
        this.classicBrandToBrandAndDesignConverter = classicBrandToBrandAndDesignConverter;
        this.brandRepository = brandRepository;
        this.brandAndDesignService = brandAndDesignService;
        this.folderRepository = folderRepository;
        this.objectFactory = objectFactory;
        this.folderFactory = folderFactory;
    }

    /// <summary>
    /// Returns true only if no checked folder holds two brands with the same name, and each
    /// duplicate found is logged and reported. Example: names A, B, A give duplicateNames [A], so
    /// the result is false.
    /// </summary>
    public async Task<bool> CheckForBrandsWithDuplicateNamesRecursively(Guid sourceFolderOid,
        IProgress<ProgressInformation>? progress, CancellationToken ct)
    {
        IList<Brand> unconvertedBrands =
            await brandRepository.GetByFolderAsync(sourceFolderOid, true, true, true, ct).ConfigureAwait(false);
        // Names are grouped with default string equality, so names that differ only in case are
        // not counted as duplicates.
        var duplicateNames = unconvertedBrands
            .Select(b => b.Name)
            .GroupBy(x => x)
            .Where(g => g.Count() > 1)
            .Select(x => x.Key)
            .ToList();

        foreach (var duplicateName in duplicateNames)
        {
            logger.ErrorFormat("Error during conversion of Brand. There are two brands with name '{0}' in folder {1}.",
                duplicateName, sourceFolderOid);
            progress?.Report(
                new ProgressInformation(
                    string.Format(Localization.Abstractions.LiteralsResx.DuplicateName, duplicateName)));
        }

        var sourceFolder = await folderRepository.GetSingleAsync(sourceFolderOid, ct).ConfigureAwait(false);

        Check.ArgumentNullCheck(sourceFolder, nameof(sourceFolder), nameof(CheckForBrandsWithDuplicateNamesRecursively));

        bool subFoldersAreValid = true;
        foreach (AbstractFolder abstractFolder in sourceFolder.RealChildFolders)
        {
            var subFolder = await folderRepository.GetSingleAsync(abstractFolder.Oid, ct).ConfigureAwait(false);
            subFoldersAreValid =
                subFoldersAreValid && await CheckForBrandsWithDuplicateNamesRecursively(subFolder.Oid, progress, ct)
                    .ConfigureAwait(false);
        }

        return subFoldersAreValid && !duplicateNames.Any();
    }

    public async Task ConvertBrandsInFoldersRecursivelyAsync(Guid brandSourceFolderOid, Guid brandTargetFolderOid,
        bool dryRun, ClassicBrandConversionSettings brandConversionSettings,
        Ui.ImportExport.Parent.ViewModels.IItemStatusLogViewModel logViewModel,
        IProgress<ProgressInformation>? progress, CancellationToken ct)
    {
        // This check runs before anything is written, so a tree with duplicate names is rejected
        // as a whole rather than partly converted.
        if (!await CheckForBrandsWithDuplicateNamesRecursively(brandSourceFolderOid, progress, ct))
        {
            throw new BrandConversionNotPossibleDuplicateNameException();
        }
        
        progress?.Report(new ProgressInformation(Localization.Abstractions.LiteralsResx.Started));
        // The root target is set before recursion so that every level can skip it when the target
        // lies inside the source tree.
        rootTargetFolderOid.Value = brandTargetFolderOid;
        await ConvertBrandsInFolderAndChildFoldersRecursively(brandSourceFolderOid, brandTargetFolderOid, dryRun,
            brandConversionSettings, logViewModel, progress, ct).ConfigureAwait(false);
        progress?.Report(new ProgressInformation(Localization.Abstractions.LiteralsResx.COMPLETED));
    }

    private async Task ConvertBrandsInFolderAndChildFoldersRecursively(Guid sourceFolderOid, Guid targetFolderOid,
        bool dryRun, ClassicBrandConversionSettings brandConversionSettings, 
        Ui.ImportExport.Parent.ViewModels.IItemStatusLogViewModel logViewModel,
        IProgress<ProgressInformation>? progress, CancellationToken ct)
    {
        // Brands directly in this folder go into the given target first; subfolders are handled
        // afterwards.
        await ConvertSingleExistingFolderPairAsync(sourceFolderOid, targetFolderOid, dryRun, brandConversionSettings,
            logViewModel, progress, ct).ConfigureAwait(false);

        Folder? sourceFolder = await folderRepository.GetSingleAsync(sourceFolderOid, ct).ConfigureAwait(false);
        Check.ArgumentNullCheck(sourceFolder, nameof(sourceFolder),
            nameof(ConvertBrandsInFolderAndChildFoldersRecursively));

        Folder? targetFolder = await folderRepository.GetSingleAsync(targetFolderOid, ct).ConfigureAwait(false);
        Check.ArgumentNullCheck(targetFolder, nameof(targetFolder),
            nameof(ConvertBrandsInFolderAndChildFoldersRecursively));

        foreach (AbstractFolder subSourceFolder in sourceFolder.RealChildFolders)
        {
            // Skipping the target folders keeps the walk from converting its own output when the
            // target sits inside the source tree.
            if (subSourceFolder.Oid == targetFolderOid || subSourceFolder.Oid == rootTargetFolderOid.Value)
            {
                continue;
            }
            
            string folderName = subSourceFolder.Name;
            Folder? sourceChildFolder = await folderRepository.GetSingleAsync(subSourceFolder.Oid, ct).ConfigureAwait(false);
            progress?.Report(new ProgressInformation(Localization.Abstractions.LiteralsResx.Folder + ": '" + folderName + "'"));
            var folderCreationOption = new FolderCreationOption(FolderCreationGroupInheritanceEnum.NONE);
            // Gets a folder with the source subfolder's name under the current target, using the
            // current user state and no group inheritance. That folder becomes the target for the
            // whole subtree.
            var createdFolder =
                await folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(
                    objectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>(), targetFolder, folderName,
                    folderCreationOption, logger, folderFactory,
                    objectFactory.Create<Domain.Interfaces.Factory.IUserGroupFolderFactory>(), ct).ConfigureAwait(false);

            // A leaf folder is converted directly. A folder with children goes through the
            // recursive method, which converts its own brands first, so each folder's brands are
            // converted once.
            if (sourceChildFolder.RealChildFolders.Count == 0)
            {
                await ConvertSingleExistingFolderPairAsync(sourceChildFolder.Oid, createdFolder.Oid, dryRun,
                    brandConversionSettings, logViewModel, progress, ct).ConfigureAwait(false);
            }
            else
            {
                await ConvertBrandsInFolderAndChildFoldersRecursively(sourceChildFolder.Oid, createdFolder.Oid, dryRun,
                    brandConversionSettings, logViewModel, progress, ct).ConfigureAwait(false);
            }
        }
    }
    
    private async Task ConvertSingleExistingFolderPairAsync(Guid brandSourceFolderOid, Guid brandTargetFolderOid,
        bool dryRun, ClassicBrandConversionSettings brandConversionSettings,
        Ui.ImportExport.Parent.ViewModels.IItemStatusLogViewModel logViewModel,
        IProgress<ProgressInformation>? progress, CancellationToken ct)
    {
        IList<Brand> brandsForNavigation = (await brandRepository.GetByFolderAsync(brandSourceFolderOid, true,
            true, true, ct).ConfigureAwait(false));

        int total = brandsForNavigation.Count;
        int current = 0;

        // The log view model's counter is reset for each folder pair, so its range covers only
        // this folder's brands.
        logViewModel.CurrentItem = 0;
        logViewModel.MaxNumItems = brandsForNavigation.Count;

        foreach (Brand brand in brandsForNavigation)
        {
            try
            {
                // current counts the brands saved in this folder. It does not advance for a failed
                // brand or in a dry run, and both progress reports use that count against total.
                progress?.Report(new ProgressInformation($"'{brand.Name}'", ProgressInfoType.Ok, 0, current, total));
                logViewModel.CurrentItem = current;
                
                IConvertedBrand bdWrapper = await classicBrandToBrandAndDesignConverter.ConvertAsync(brand.Oid,
                    brandConversionSettings, progress, ct).ConfigureAwait(false);
                // A dry run still performs the conversion, so conversion errors still surface, but
                // nothing is saved.
                if (dryRun)
                {
                    continue;
                }

                await SaveAsync(bdWrapper, brandTargetFolderOid, progress, ct).ConfigureAwait(false);
                
                current++;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Error during conversion of Brand '{0}'. Problem: '{1}'.", brand.Name, ex);
                progress?.Report(new ProgressInformation(string.Format(Localization.Abstractions.LiteralsResx.ErrorForJob0, brand.Name)));
            }
        }

        // Signals that this folder is done, with the saved count. The log counter is then set to
        // the full count whatever the outcome.
        progress?.Report(new ProgressInformation("", ProgressInfoType.Done, 0, current, total));
        logViewModel.CurrentItem = brandsForNavigation.Count;
    }

    private Task SaveAsync(IConvertedBrand bd, Guid brandTargetFolderOid, IProgress<ProgressInformation>? progress, CancellationToken ct)
    {
        // Creates the converted brand in the target folder, passing progress and cancellation
        // through.
        return brandAndDesignService.BrandCreateAsync(bd, brandTargetFolderOid, progress, ct);
    }
}
