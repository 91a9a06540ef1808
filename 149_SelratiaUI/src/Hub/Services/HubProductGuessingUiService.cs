/*
 * Picks the product templates that fit a set of selected recipes or results. A hub setting may
 * name a custom property that holds the product name. When every item carries the same value for
 * it and exactly one product has that name, that product's template is returned at once. Otherwise
 * each product's template is checked: the results in its Calculate groups must share a single
 * colorant set, and that set must appear among the items' colorant sets. The result is a list of
 * candidate template oids that can be empty or hold several.
 */
namespace Selratia.Ui.Hub.Services;

using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.ColorManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

public class HubProductGuessingUiService : IHubProductGuessingService
{
    private readonly IHubProductService hubProductService;
    private readonly IResultRepository resultRepository;
    private readonly IProductTemplateRepository productTemplateRepository;
    private readonly IColibriLoggerSingleton logger;
    private readonly IHubSettingService hubSettingService;

    public HubProductGuessingUiService(
        IHubProductService hubProductService,
        IColibriLoggerSingleton logger,
        IResultRepository resultRepository,
        IProductTemplateRepository productTemplateRepository,
        IHubSettingService hubSettingService)
    {
        this.hubProductService = hubProductService;
        this.logger = logger;
        this.resultRepository = resultRepository;
        this.productTemplateRepository = productTemplateRepository;
        this.hubSettingService = hubSettingService;
    }

    /// <summary>
    /// Returns a single oid on the name path, otherwise every template that passes the colorant-set
    /// test. Callers decide what to do with zero or many.
    /// </summary>
    public async Task<List<Guid>> TryToGuessProductTemplateOidAsync(IReadOnlyCollection<IPreviewElement> items, CancellationToken ct = default)
    {
        string recipeProductPropertyTypeIdFromHubSettings = await this.hubSettingService.GetRecipeProductPropertyTypeIdIfSetAsync(ct);

        // Products are loaded once and serve both the name match and, through their source
        // template oids, the fallback.
        IReadOnlyCollection<ProductPreview> productPreviews = await this.hubProductService.GetAllProducts(ct);

        // If the information is set in the hub settings, we try to find the desired product by this information.
        if (!string.IsNullOrWhiteSpace(recipeProductPropertyTypeIdFromHubSettings))
        {
            this.logger.DebugFormat(
                "Recipe custom property type ID for the product is set to '{0}' - we try to find the right product with this information.",
                recipeProductPropertyTypeIdFromHubSettings);

            // A recipe stands for its last result and a plain result stands for itself. Items that
            // are neither become null, and a null items collection yields an empty list.
            List<IPreviewResult> previewResults = items
                                 ?.Select(i => (i as IPreviewRecipe)?.GetLastResult() ?? i as IPreviewResult)
                                 .ToList()
                             ?? [];

            // Items that are null or lack the property add an empty string. A mix of items with
            // and without the property therefore gives two values, and the name path is skipped.
            HashSet<string> uniqueProductNamesFromResults = new(previewResults
                .Select(i => i != null && i.GetPropertiesAsReadOnly().TryGetValue(recipeProductPropertyTypeIdFromHubSettings, out CustomPropertyReadOnlyModel? property) ? property.DisplayValue : string.Empty));

            // No items gives an empty set and two distinct names give two. Both fall through to
            // the colorant-set matching.
            if (uniqueProductNamesFromResults.Count == 1)
            {
                string desiredProductName = uniqueProductNamesFromResults.Single();
                this.logger.DebugFormat("All results have the same product '{0}'.", desiredProductName);

                ProductPreview[] productsWithDesiredName = productPreviews
                    .Where(i => i.Name == desiredProductName)
                    .ToArray();

                // Zero or duplicate product names also fall through rather than guessing.
                if (productsWithDesiredName.Length == 1)
                {
                    ProductPreview productWithCorrectName = productsWithDesiredName.Single();
                    this.logger.DebugFormat("Found desired product {0} and will use this.", productWithCorrectName.Name);
                    return [productWithCorrectName.SourceProductTemplateOid];
                }
            }
        }

        // Just in case, there are always results selected that have different ColorantSets.

        List<Guid> allColorantSetOidsFromResultList = items
            ?.Select(i => (i as IPreviewRecipe)?.GetLastResult() ?? i as IPreviewResult)
            .Select(i => i?.GetColorantSetOid() ?? Guid.Empty)
            .Where(i => i != Guid.Empty)
            .ToHashSet()
            .ToList()
            ?? [];

        // By now the items' colorant sets are collected without duplicates and without Guid.Empty,
        // so results lacking a colorant set never count as a match. Only templates of the loaded
        // products are considered.
        Guid[] allProductTemplateOids = productPreviews
            .Select(i => i.SourceProductTemplateOid)
            .ToArray();

        IList<ProductTemplate> productTemplates = await this.productTemplateRepository.GetByFilterAsync(new ProductTemplateFilterSet(allProductTemplateOids), ct);
        List<Guid> productTemplateCandidates = [];
        foreach (ProductTemplate productTemplate in productTemplates)
        {
            List<Guid> collectionItemOids = [];

            // Only Calculate groups count, and from them only collection items of the result type.
            // Their oids are the results whose colorant sets define the template.
            foreach (SequentialGroup sequentialGroup in productTemplate.GetOrderedSequentialGroups().Where(i => i.SequentialGroupType == SequentialGroupType.Calculate))
            {
                Guid[] collectionItemResultOids = sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems
                    .Where(i => i.ItemType == SelratiaCollectionItemTypeEnum.ResultItem)
                    .Select(i => i.ItemOid)
                    .ToArray();

                collectionItemOids.AddRange(collectionItemResultOids);
            }

            var filterSetForResults = new ResultFilterSet(collectionItemOids)
            {
                ForNavigation = true
            };

            // A result with no colorant set maps to Guid.Empty. A template whose results all lack
            // one yields a single Empty entry, passes the count check, but can never match the
            // items' list.
            HashSet<Guid> colorantSetOids = (await this.resultRepository.GetByFilterAsync(filterSetForResults, ct))
                .Select(i => i.ColorantSetOid ?? Guid.Empty)
                .ToHashSet();

            // Zero results, or results spread over several colorant sets, make the template
            // unusable. Example: a template whose results use sets A and C is skipped here.
            if (colorantSetOids.Count != 1)
            {
                this.logger.InfoFormat("ProductTemplate '{0}' does not have one unique ColorantSet, we cannot use it to guess the product.", productTemplate.Name);
                continue;
            }

            Guid colorantSetOidFromProductTemplate = colorantSetOids.Single();

            // Example: the items use sets A and B. A template whose results all use A is added,
            // while one whose results all use C is only logged.
            if (allColorantSetOidsFromResultList.Contains(colorantSetOidFromProductTemplate))
            {
                productTemplateCandidates.Add(productTemplate.Oid);
                continue;
            }

            this.logger.DebugFormat("The colorant set used in product template '{0}' is not used in this recipes.", productTemplate.Name);
        }

        this.logger.InfoFormat("Found '{0}' product template candidates.", productTemplateCandidates.Count);
        return productTemplateCandidates;
    }
}
