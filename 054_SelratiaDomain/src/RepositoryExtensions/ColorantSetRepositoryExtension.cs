/*
 * Extends the colorant set repository with queries that each build a ColorantSetFilterSet, pass it
 * to GetByFilterAsync and shape the result. Results range from single records loaded with recipe
 * or ingredient data to lightweight previews. The filter flags decide which related data is
 * loaded, so each method picks the includes or exclusions that fit its result. Preview methods
 * copy each loaded entity into a ColorantSetPreview, so callers hold no entity. The
 * accessible-preview path first collects the colorant set library folders, then loads every set in
 * those folders. Synchronous variants run their async counterparts on the thread pool and block
 * for the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions;

public static class ColorantSetRepositoryExtension
{
    /// <summary>
    /// Loads only the recipe-related includes for one key and returns null when no set has that
    /// Oid, because FirstOrDefault finds nothing.
    /// </summary>
    public static async Task<ColorantSet> GetSingleRecipeAsync(this IColorantSetRepository colorantSetRepository, Guid oid, CancellationToken cancellationToken)
    {
        ColorantSetFilterSet filterSet = new()
            { IncludesForRecipeOnly = true };
        filterSet.AddPrimaryKeys(oid);

        return (await colorantSetRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false))
               .FirstOrDefault();
    }

    public static ColorantSet GetSingleRecipe(this IColorantSetRepository colorantSetRepository, Guid oid, CancellationToken cancellationToken)
    {
        // Runs the async query on the thread pool and blocks on Result, so the caller's thread
        // waits and any failure surfaces wrapped in an AggregateException. Starting it through
        // Task.Run means its continuations do not need the blocked caller's synchronization
        // context.
        return Task.Run(() => colorantSetRepository.GetSingleRecipeAsync(oid, cancellationToken), cancellationToken).Result;
    }

    public static async Task<ColorantSet> GetSingleForCanAsync(this IColorantSetRepository colorantSetRepository, Guid oid, CancellationToken cancellationToken)
    {
        // Loads only ingredient data for one key; like GetSingleRecipeAsync, it returns null when
        // nothing matches.
        ColorantSetFilterSet filterSet = new()
            { IncludeIngredientOnly = true };
        filterSet.AddPrimaryKeys(oid);

        return (await colorantSetRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false))
               .FirstOrDefault();
    }

    public static ColorantSet GetSingleForCan(this IColorantSetRepository colorantSetRepository, Guid oid, CancellationToken cancellationToken)
    {
        // Same blocking pattern as GetSingleRecipe.
        return Task.Run(() => colorantSetRepository.GetSingleForCanAsync(oid, cancellationToken), cancellationToken).Result;
    }

    public static async Task<IList<ColorantSet>> GetByFolderAsync(
        this IColorantSetRepository colorantSetRepository,
        Guid folderOid,
        bool excludeCustomProperties,
        bool excludePrivateCustomProperties,
        bool forNavigation,
        CancellationToken cancellationToken)
    {
        try
        {
            // Folder listings always skip calibration samples and ingredients; custom-property
            // exclusion and the navigation shape are left to the caller.
            var filterSet = new ColorantSetFilterSet
            {
                ExcludeCalibrationSample = true,
                ExcludeIngredients = true,
                ExcludeCustomProperties = excludeCustomProperties,
                ExcludePrivateCustomProperties = excludePrivateCustomProperties,
                ForNavigation = forNavigation
            };
            filterSet.AddFolderPks(folderOid);

            return await colorantSetRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown without logging, so a cancelled request is not recorded as
            // an error.
            throw;
        }
        catch (Exception ex)
        {
            // Other failures are logged with the folder Oid and rethrown with a bare throw, which
            // keeps the original stack trace.
            ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>().Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);
            throw;
        }
    }

    public static async Task<IList<ColorantSet>> GetByOidsAsync(
        this IColorantSetRepository colorantSetRepository,
        ICollection<Guid> colorantSetOids,
        bool forNavigation,
        CancellationToken cancellationToken)
    {
        // An empty key collection returns an empty list without querying the repository.
        if (colorantSetOids.Count == 0)
        {
            return [];
        }

        var filterSet = new ColorantSetFilterSet();
        filterSet.AddPrimaryKeys(colorantSetOids);
        filterSet.ForNavigation = forNavigation;
        // Both flags follow forNavigation: navigation loads drop custom properties, and full loads
        // keep them.
        filterSet.ExcludeCustomProperties = forNavigation;

        return await colorantSetRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    public static Dictionary<string, Ingredient> GetIngredientsDictionaryWithProductCodeKey(this IColorantSetRepository colorantSetRepository, Guid colorantSetOid, CancellationToken cancellationToken)
    {
        ColorantSet? colorantSet = colorantSetRepository.GetSingle(colorantSetOid, cancellationToken);

        // Keys are lowercased with the invariant culture, so lookups must lowercase too. The
        // product code takes priority over the name, and an ingredient with neither is skipped.
        // Two ingredients whose keys match after lowercasing, such as product codes AB1 and ab1,
        // make the second Add throw an ArgumentException.
        var ingredientDictionary = new Dictionary<string, Ingredient>();
        foreach (ColorantSet_Ingredient colorantSetIngredient in colorantSet.ColorantSetIngredient)
        {
            if (!string.IsNullOrEmpty(colorantSetIngredient.Ingredient.ProductCode))
            {
                ingredientDictionary.Add(colorantSetIngredient.Ingredient.ProductCode.ToLowerInvariant(), colorantSetIngredient.Ingredient);
            }
            else if (!string.IsNullOrEmpty(colorantSetIngredient.Ingredient.Name))
            {
                ingredientDictionary.Add(colorantSetIngredient.Ingredient.Name.ToLowerInvariant(), colorantSetIngredient.Ingredient);
            }
        }

        return ingredientDictionary;
    }

    public static Dictionary<Guid, Ingredient> GetIngredientsDictionaryWithGuidKey(this IColorantSetRepository colorantSetRepository, Guid colorantSetOid, CancellationToken cancellationToken)
    {
        ColorantSet? colorantSet = colorantSetRepository.GetSingle(colorantSetOid, cancellationToken);

        var ingredientDictionary = new Dictionary<Guid, Ingredient>();
        foreach (ColorantSet_Ingredient colorantSetIngredient in colorantSet.ColorantSetIngredient)
        {
            // An ingredient that appears twice in the set makes Add throw, because its Oid key
            // repeats.
            ingredientDictionary.Add(colorantSetIngredient.Ingredient.Oid, colorantSetIngredient.Ingredient);
        }

        return ingredientDictionary;
    }

    public static async Task<List<IColorantSetPreview>> GetPreviewsAsync(this IColorantSetRepository colorantSetRepository, IEnumerable<Guid> colorantSetOids, CancellationToken cancellationToken)
    {
        // The constructor takes the keys directly, and ForNavigation limits the load to navigation
        // data before each set is copied into a preview.
        ColorantSetFilterSet filterSet = new(colorantSetOids);
        filterSet.ForNavigation = true;
        IList<ColorantSet> prefetchColorantSets = await colorantSetRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

        return CreateColorantSetPreviews(prefetchColorantSets);
    }

    public static async Task<IColorantSetPreview?> GetSinglePreviewAsync(this IColorantSetRepository colorantSetRepository, Guid colorantSetOid, CancellationToken cancellationToken)
    {
        // Reuses the batch path with a one-element key list and returns null when that set is not
        // found.
        List<IColorantSetPreview>? previews = await colorantSetRepository.GetPreviewsAsync([colorantSetOid], cancellationToken).ConfigureAwait(false);
        return previews?
               .FirstOrDefault();
    }

    public static IColorantSetPreview? GetSinglePreview(this IColorantSetRepository colorantSetRepository, Guid colorantSetOid, CancellationToken cancellationToken)
    {
        // Blocks the caller in the same way as GetSingleRecipe.
        return Task.Run(() => colorantSetRepository.GetSinglePreviewAsync(colorantSetOid, cancellationToken), cancellationToken).Result;
    }

    public static async Task<IList<IColorantSetPreview>> GetAccessibleColorantSetPreviewsAsync(
        this IColorantSetRepository colorantSetRepository,
        IFolderRepository folderRepository,
        IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
        CancellationToken cancellationToken)
    {
        var logger = ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

        IList<LibraryFolder> allAccessibleLibFolders = await GetAllAccessibleColorantSetFoldersAsync(folderRepository, selratiaClaimsPrincipalProvider, cancellationToken).ConfigureAwait(false);
        // Folder Oids go into a HashSet, so each folder is passed to the filter only once even if
        // the folder list repeats it.
        List<IColorantSetPreview> result = ConvertToPreview(await colorantSetRepository.AccessibleColorantSetsForPreviewAsync(allAccessibleLibFolders.Select(f => f.Oid).ToHashSet(), cancellationToken).ConfigureAwait(false));

        logger.DebugFormat("Loaded {0} ColorantSets for preview for the current user.", result.Count);
        return result;
    }

    #region Private methods

    /// <summary>
    /// Gathers the colorant set library folders from the folder repository; their Oids become the
    /// folder keys for AccessibleColorantSetsForPreviewAsync.
    /// </summary>
    private static async Task<IList<LibraryFolder>> GetAllAccessibleColorantSetFoldersAsync(IFolderRepository folderRepository, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider, CancellationToken cancellationToken = default)
    {
        FolderFilterSet folderFilterSet = new();
        folderFilterSet.AddFolderTypes(FolderType.ColorantSet);
        IList<Guid> userGroupOids = selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims().ToList();
        folderFilterSet.AddUserGroups(userGroupOids);

        return await folderRepository.GetAllLibraryFoldersFlatAsync([FolderType.ColorantSet], cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Converts each entity in input order, one preview per entity, so repeated entities give
    /// repeated previews.
    /// </summary>
    private static List<IColorantSetPreview> ConvertToPreview(IEnumerable<ColorantSet> accessibleColorantSetsForPreview)
    {
        List<IColorantSetPreview> colorantSetPreviews = [];
        foreach (ColorantSet colorantSet in accessibleColorantSetsForPreview)
        {
            colorantSetPreviews.Add(CreateColorantSetPreview(colorantSet));
        }

        return colorantSetPreviews;
    }

    private static async Task<IList<ColorantSet>> AccessibleColorantSetsForPreviewAsync(
        this IColorantSetRepository colorantSetRepository,
        ISet<Guid> allAccessibleFolderOids,
        CancellationToken cancellationToken)
    {
        // Loads every set in the given folders without calibration samples or ingredients, because
        // the preview copy reads neither.
        ColorantSetFilterSet filterSet = new()
        {
            ExcludeCalibrationSample = true,
            ExcludeIngredients = true,
        };
        filterSet.AddFolderPks(allAccessibleFolderOids);
        return await colorantSetRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Same conversion as ConvertToPreview, but takes the IList returned by the batch query path.
    /// </summary>
    private static List<IColorantSetPreview> CreateColorantSetPreviews(IList<ColorantSet> colorantSets)
    {
        List<IColorantSetPreview> result = [];
        foreach (ColorantSet colorantSet in colorantSets)
        {
            result.Add(CreateColorantSetPreview(colorantSet));
        }

        return result;
    }

    /// <summary>
    /// Arguments are positional and must follow the ColorantSetPreview constructor order exactly.
    /// Several neighbours share a type (the thickness doubles, the two thickness units, the name
    /// strings, the two dates), so a swap compiles without error. Settings read through entity
    /// methods, such as GetFormulationTypeOrDefault and GetOptDatMode, are stored already resolved.
    /// </summary>
    private static IColorantSetPreview CreateColorantSetPreview(ColorantSet cs)
    {
        return new ColorantSetPreview(
            cs.Oid,
            cs.Name,
            cs.Memo,
            cs.Info,
            cs.IndustryOid,
            cs.SubIndustryOid,
            cs.FolderOid,
            cs.DefaultThickness,
            cs.DefaultThicknessUnit,
            cs.UsDefaultThicknessUnit,
            cs.MinThickness,
            cs.MaxThickness,
            cs.ThicknessStep,
            cs.Abbreviation,
            cs.SolventName,
            cs.TechnicalBinderName,
            cs.GetInkDisplayType(),
            cs.GetHasViscosity(),
            cs.DefaultViscosity,
            cs.DefaultViscosityUnit,
            cs.GetFormulationTypeOrDefault(),
            cs.GetOptDatMode(),
            cs.InkInputType,
            cs.IsWorkingWithDefaultBlack(),
            cs.IsWorkingWithDefaultWhite(),
            cs.CreationDate,
            cs.ModificationDate,
            cs.OpticalContact
        );
    }

    #endregion
}
