/*
 * Builds the parameters for one price calculation. It fetches the single price list assigned to
 * the current user's groups, the dealer margin and the recipe folder, and derives the target
 * quantity unit from the can's dosage unit. Lookups report a failure as an error entry on the
 * supplied progress sink and return null rather than throwing. The price list and the folder are
 * both required, so a null from either ends the build with null. A missing dealer margin is passed
 * on as null, and the tax group is the recipe folder's name.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.PriceCalculator;

public class PriceCalculationBizService : IPriceCalculationBizService
{
    private readonly IFolderRepository folderRepository;
    private readonly IPriceCalculationHelper priceCalculationHelper;

    public PriceCalculationBizService(IFolderRepository folderRepository, IPriceCalculationHelper priceCalculationHelper)
    {
        this.folderRepository = folderRepository;
        this.priceCalculationHelper = priceCalculationHelper;
    }


    /// <summary>
    /// Returns null after reporting through progress, so callers must check for null, and progress
    /// must not be null. The price list is checked first, so an unassigned or ambiguous price list
    /// stops the build before any folder query runs.
    /// </summary>
    public async Task<PriceCalculationParameters> CreatePriceCalculationParametersAsync(
        DOSAGE_UNIT_WITH_SHOTS canDataDosageUnitWithShots, Guid canData, Guid colorantSet,
        Guid? recipeFolderOid,
        string shadeName, CancellationToken cancellationToken, IProgress<ProgressInformation> progress)
    {
        PriceList priceList = await GetPriceListAsync(cancellationToken, progress).ConfigureAwait(false);
        if (priceList == null)
        {
            progress.Report(ErrorInformation(LiteralsResx.CantFindThePriceList));
            return null;
        }

        PriceCalculationFormulation quantityUnit = GetQuantityUnitFromDosageUnit(canDataDosageUnitWithShots);
        PriceCalculationFormulationType targetQuantityUnitType =
            PriceCalculationFormulationType.FromEnumOrDefault(quantityUnit);

        // This can be null when no margin is assigned (no error reported) or when several are
        // (error reported), and it is passed into the result either way.
        DealerMargin dealerMargin = await GetDealerMarginAsync(cancellationToken, progress).ConfigureAwait(false);

        Folder recipeFolder = await GetFolderAsync(recipeFolderOid, cancellationToken, progress).ConfigureAwait(false);
        if (recipeFolder == null)
        {
            return null;
        }

        // The recipe folder's name is used as the tax group; no other folder data goes into the
        // parameters.
        string taxGroup = recipeFolder.Name;
        return new PriceCalculationParameters(targetQuantityUnitType, dealerMargin, taxGroup, shadeName, canData,
            colorantSet, priceList);
    }

    /// <summary>
    /// Five weight-per-weight dosage units map to FixedPart. Any value not listed in the switch
    /// falls through to Volumetric.
    /// </summary>
    private PriceCalculationFormulation GetQuantityUnitFromDosageUnit(DOSAGE_UNIT_WITH_SHOTS dosageUnit)
    {
        switch (dosageUnit)
        {
            case DOSAGE_UNIT_WITH_SHOTS.GRAM_PER_KG:
            case DOSAGE_UNIT_WITH_SHOTS.POUNDS_PER_1000_POUNDS:
            case DOSAGE_UNIT_WITH_SHOTS.GRAIN_PER_POUND:
            case DOSAGE_UNIT_WITH_SHOTS.OUNCE_PER_100_OUNCES:
            case DOSAGE_UNIT_WITH_SHOTS.GRAM_PER_100_GRAMS:
                return PriceCalculationFormulation.FixedPart;
            default:
                return PriceCalculationFormulation.Volumetric;
        }
    }

    /// <summary>
    /// A missing oid and a query with no match report the same recipe-folder error. The filter
    /// holds only this primary key, and only the first returned folder is used.
    /// </summary>
    private async Task<Folder> GetFolderAsync(Guid? folderOid, CancellationToken cancellationToken,
        IProgress<ProgressInformation> progress)
    {
        if (!folderOid.HasValue)
        {
            progress.Report(ErrorInformation(LiteralsResx.ErrorGettingRecipeFolder));
            return null;
        }

        FolderFilterSet folderFilterSet = new()
            { Depth = 0, ForNavigation = true };
        folderFilterSet.AddPrimaryKeys(folderOid.Value);

        IList<Folder> folders = await folderRepository.GetByFilterAsync(folderFilterSet, cancellationToken)
            .ConfigureAwait(false);
        if (folders.Count < 1)
        {
            progress.Report(ErrorInformation(LiteralsResx.ErrorGettingRecipeFolder));
            return null;
        }

        return folders[0];
    }

    /// <summary>
    /// Exactly one assigned price list is required. If the user's groups match two lists, Count is
    /// 2, the "more than one" error is reported and null is returned; zero lists reports a
    /// different error.
    /// </summary>
    private async Task<PriceList> GetPriceListAsync(CancellationToken cancellationToken,
        IProgress<ProgressInformation> progress)
    {
        IList<PriceList> priceLists =
            await priceCalculationHelper.GetAssignedPriceListsAsync(cancellationToken).ConfigureAwait(false);
        if (priceLists.Count < 1)
        {
            progress.Report(ErrorInformation(LiteralsResx.NoPriceListFoundForCurrentPriceListUserGroup));
            return null;
        }

        if (priceLists.Count > 1)
        {
            progress.Report(ErrorInformation(LiteralsResx.MoreThanOnePriceListFoundForCurrentPriceListUserGroup));
            return null;
        }

        return priceLists[0];
    }

    /// <summary>
    /// Wraps a localized message as an Error-type progress entry.
    /// </summary>
    private static ProgressInformation ErrorInformation(string error)
    {
        return new ProgressInformation(error, ProgressInfoType.Error);
    }

    /// <summary>
    /// Unlike the price list, having no dealer margin is not an error and returns null silently.
    /// Several margins report a message built from two localized fragments joined by a space.
    /// </summary>
    private async Task<DealerMargin> GetDealerMarginAsync(CancellationToken cancellationToken,
        IProgress<ProgressInformation> progress)
    {
        IList<DealerMargin> dealerMargins =
            await priceCalculationHelper.GetAssignedDealerMarginsAsync(cancellationToken).ConfigureAwait(false);
        if (dealerMargins.Count < 1)
        {
            return null;
        }

        if (dealerMargins.Count > 1)
        {
            progress.Report(ErrorInformation(LiteralsResx.TheCurrentUserIsAssignedToMultiple + " " +
                                             LiteralsResx.DealerMargins));
            return null;
        }

        return dealerMargins[0];
    }

    /// <summary>
    /// Only FIXED_PART_TINTING maps to FixedPart; every other formulation type is treated as
    /// Volumetric.
    /// </summary>
    public static PriceCalculationFormulation GetQuantityUnitFromFormulationType(FORMULATION_TYPE formulationType)
    {
        if (formulationType == FORMULATION_TYPE.FIXED_PART_TINTING)
        {
            return PriceCalculationFormulation.FixedPart;
        }

        return PriceCalculationFormulation.Volumetric;
    }
}
