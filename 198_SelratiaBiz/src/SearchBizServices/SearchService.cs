/*
 * Turns a user's search configuration and filter input into an ExtendedSearchFilterSet, runs that
 * set against the extended search repository, and passes the results to post-processing. Quick
 * search and advanced search both start from CreateExtendedSearchFilterSet, which turns each
 * entity kind on only when the current user's claims hold the matching permission, and which adds
 * the user's groups. Quick search first writes fixed defaults into the caller's configuration and
 * filter. It then applies either a full color coordinate or one text criterion across name, id,
 * Guid and custom properties. Advanced search instead reads a separate field for each criterion
 * and also adds folders, dates and related-entity oids. AddPathPrefix puts a root segment in front
 * of result paths according to container type, and the service keeps no state beyond its injected
 * dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Permissions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Domain.Search;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.SearchBizServices
{
    /// <summary>
    /// Holds only the services passed to the constructor, so each method's result depends on its
    /// arguments, the current claims principal and the repositories it calls. The filter-set
    /// builders are called first, and ExtendedSearchWithPostProcessingAsync then runs the finished
    /// set.
    /// </summary>
    public class SearchService : ISearchService
    {
        #region Members

        /// <summary>
        /// Runs the finished filter set; only ExtendedSearchWithPostProcessingAsync calls it.
        /// </summary>
        private readonly IExtendedSearchRepository extendedSearchRepository;
        /// <summary>
        /// Receives the raw result list after the repository call; cancellation raised inside it is
        /// caught by the caller in this class, not passed on.
        /// </summary>
        private readonly ISearchPostProcessingService searchPostProcessingService;
        /// <summary>
        /// Turns a text spectrum into an array of doubles for ParseColorCoordinateFromSpectrum.
        /// </summary>
        private readonly ISpectralDataParser spectralDataParser;
        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// Converts a parsed spectrum into a color coordinate once its value count has been
        /// accepted.
        /// </summary>
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        /// <summary>
        /// Used together with userState only when an advanced search includes subfolders, to expand
        /// one folder into a flat folder list.
        /// </summary>
        private readonly IFolderRepository folderRepository;
        private readonly IUserState userState;
        /// <summary>
        /// Supplies the current user's claims, which are read once per filter set to gate each
        /// entity kind by permission and to add the user's groups.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the injected dependencies; no call is made and no state is built here.
        /// </summary>
        public SearchService(
            IColibriLoggerSingleton log,
            IColorCoordinateCalculator colorCoordinateCalculator,
            ISearchPostProcessingService searchPostProcessingService,
            ISpectralDataParser spectralDataParser,
            IExtendedSearchRepository extendedSearchRepository,
            IFolderRepository folderRepository,
            IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider,
            IUserState userState)
        {
            this.log = log;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.searchPostProcessingService = searchPostProcessingService;
            this.spectralDataParser = spectralDataParser;
            this.extendedSearchRepository = extendedSearchRepository;
            this.folderRepository = folderRepository;
            this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
            this.userState = userState;
        }

        #endregion

        #region ISearchService

        /// <summary>
        /// Sets the Path of each passed result in place and also collects the same objects into a
        /// new list, so the caller's original results carry the prefix too. For example, a
        /// CatalogFolder result with Path "/A/B" becomes "/", then the CATALOGS literal, then
        /// "/A/B". Container types not handled below keep their Path unchanged but are still
        /// returned, in input order.
        /// </summary>
        public List<SearchResult> AddPathPrefix(IEnumerable<SearchResult> searchResults)
        {
            log.Debug("Adding path prefix to search results");
            List<SearchResult> returnResults = new List<SearchResult>();

            foreach (SearchResult searchResult in searchResults)
            {
                if (searchResult.SearchContainerTypeEnum == SearchContainerTypeEnum.CatalogFolder)
                {
                    searchResult.Path = new StringBuilder($"/{LiteralsResx.CATALOGS}")
                        .Append(searchResult.Path)
                        .ToString();
                }
                else if (searchResult.SearchContainerTypeEnum == SearchContainerTypeEnum.StandardFolder)
                {
                    searchResult.Path = new StringBuilder($"/{CustomizedLiterals.Standards}")
                        .Append(searchResult.Path)
                        .ToString();
                }
                else if (searchResult.SearchContainerTypeEnum == SearchContainerTypeEnum.Recipe || searchResult.SearchContainerTypeEnum == SearchContainerTypeEnum.RecipeScanResult)
                {
                    // Recipe and RecipeScanResult both go under the recipes root.
                    searchResult.Path = new StringBuilder($"/{LiteralsResx.RECIPES}")
                        .Append(searchResult.Path)
                        .ToString();
                }
                else if (searchResult.SearchContainerTypeEnum == SearchContainerTypeEnum.QcJob || searchResult.SearchContainerTypeEnum == SearchContainerTypeEnum.ColorQualityJobObsolete)
                {
                    // QcJob and ColorQualityJobObsolete share the jobs root.
                    searchResult.Path = new StringBuilder($"/{LiteralsResx.JOBS}")
                        .Append(searchResult.Path)
                        .ToString();
                }
                else if (searchResult.SearchContainerTypeEnum == SearchContainerTypeEnum.ColorQualityResult)
                {
                    // ColorQualityResult gets its own root, separate from the jobs root.
                    searchResult.Path = new StringBuilder($"/{LiteralsResx.ColorQuality}")
                        .Append(searchResult.Path)
                        .ToString();
                }

                // Added whether or not a prefix applied, so the returned list always has as many
                // entries as the input.
                returnResults.Add(searchResult);
            }

            return returnResults;
        }

        /// <summary>
        /// Looks only at the last 36 characters, the length of a Guid written with hyphens and
        /// without braces. Null, strings shorter than 36 characters and tails that do not parse all
        /// give null. For example, "item-" followed by a hyphenated Guid yields that Guid. The same
        /// Guid in braces at the end fails, because its last 36 characters start inside the Guid
        /// and end with the closing brace.
        /// </summary>
        public Guid? ParseGuidAtEndOfString(string s)
        {
            // The length check comes first so that Substring never receives a negative start
            // index.
            if (s != null && s.Length > 35 && Guid.TryParse(s.Substring(s.Length - 36, 36), out Guid result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Adds wildcards when the set is a quick search or has wildcard search on, because the
        /// second half of the condition reduces to WildcardSearch. A quick search always takes the
        /// first branch. A null or empty name, or a null set, adds nothing.
        /// </summary>
        public void AddName(string name, ExtendedSearchFilterSet filterSet)
        {
            if (string.IsNullOrEmpty(name) || filterSet == null)
            {
                return;
            }

            if (filterSet.QuickSearch || !filterSet.QuickSearch && filterSet.WildcardSearch)
            {
                // For example, blue is added as *blue*, but a name typed inside double quotes is
                // added unchanged, quotes included.
                filterSet.AddNames(AddWildcards(name));
            }
            else
            {
                filterSet.AddNames(name);
            }
        }

        /// <summary>
        /// Unlike AddName, only QuickSearch decides on wildcards here. An advanced search with
        /// wildcard search on still adds the id exactly as entered.
        /// </summary>
        public void AddId(string id, ExtendedSearchFilterSet filterSet)
        {
            if (string.IsNullOrEmpty(id) || filterSet == null)
            {
                return;
            }

            if (filterSet.QuickSearch)
            {
                filterSet.AddId(AddWildcards(id));
            }
            else
            {
                filterSet.AddId(id);
            }
        }

        /// <summary>
        /// Wraps the text in a leading and a trailing asterisk unless it both starts and ends with
        /// a double quote, in which case it is returned untouched. A lone double quote counts as
        /// both, so it also comes back unchanged. The text must not be null, and every caller in
        /// this class checks for null or empty before calling.
        /// </summary>
        private static string AddWildcards(string s)
        {
            if (s.StartsWith("\"") && s.EndsWith("\""))
            {
                return s;
            }

            return new StringBuilder()
                .Append('*')
                .Append(s)
                .Append('*')
                .ToString();
        }

        /// <summary>
        /// Gets a dictionary containing all non-empty custom properties, where the DS name of the custom property is the key,
        /// and the value the value of the custom property.
        /// </summary>
        public Dictionary<string, string> GetCustomProperties(CustomPropertiesContainer container)
        {
            if (container?.Properties == null)
            {
                return null;
            }

            Dictionary<string, string> customProperties = new Dictionary<string, string>();
            foreach (SearchCustomProperty customProperty in container.Properties)
            {
                // Unchecked properties and properties left empty are skipped, so only the fields
                // the user ticked and filled restrict the search.
                if (customProperty.IsChecked && !string.IsNullOrEmpty(customProperty.PropertyValue))
                {
                    string value = customProperty.PropertyValue;
                    // Keyed by PropertyTypeId. Two checked properties with the same PropertyTypeId
                    // make Dictionary.Add throw an ArgumentException.
                    customProperties.Add(customProperty.PropertyTypeId, value);
                }
            }

            // An empty result becomes null rather than an empty dictionary, and the
            // advanced-search callers add nothing to the set when they get null.
            if (customProperties.Count == 0)
            {
                return null;
            }

            return customProperties;
        }

        /// <summary>
        /// Gets a dictionary containing all custom properties with wildcards in string values
        /// </summary>
        public Dictionary<string, string> GetCustomProperties(CustomPropertiesContainer container, string value)
        {
            log.Debug("Adding custom properties.");
            // Returns null only when the container or its property list is missing. An empty
            // search value instead gives an empty dictionary, because the loop then adds nothing.
            if (container?.Properties == null)
            {
                return null;
            }

            Dictionary<string, string> customProperties = new Dictionary<string, string>();
            foreach (SearchCustomProperty customProperty in container.Properties)
            {
                // The same search value goes to every property in the container, whether or not it
                // is checked, so one quick-search term is tried against all of them.
                if (!string.IsNullOrEmpty(value))
                {
                    string customPropertyValue = value;

                    // Only Text, Timestamp and Name properties get wildcards, and any other data
                    // type receives the value exactly as typed. For example, the value 42 becomes
                    // *42* for a Text property and stays 42 for a property of another type.
                    if (customProperty.Model?.Type.DataType == CustomPropertyDataTypeEnum.Text ||
                        customProperty.Model?.Type.DataType == CustomPropertyDataTypeEnum.Timestamp ||
                        customProperty.Model?.Type.DataType == CustomPropertyDataTypeEnum.Name)
                    {
                        customPropertyValue = AddWildcards(customPropertyValue);
                    }

                    // Keyed by the model's PropertyTypeId, unlike the other overload, which uses
                    // the property's own PropertyTypeId.
                    customProperties.Add(customProperty.Model.Type.PropertyTypeId, customPropertyValue);
                }
            }

            return customProperties;
        }

        /// <summary>
        /// Builds the base filter set shared by quick and advanced search. Each entity-kind flag is
        /// true only when the configuration asks for that kind and the claims principal holds the
        /// matching permission, so a missing permission turns the kind off whatever the
        /// configuration says. The color-by, in-folder, in-job and in-recipe flags and the standard
        /// options are copied from the configuration without a permission check.
        /// </summary>
        public ExtendedSearchFilterSet CreateExtendedSearchFilterSet(SearchConfiguration searchConfiguration, bool quickSearch)
        {
            // Read once, then used for every permission check and for the user groups below.
            ClaimsPrincipal claimsPrincipal = selratiaClaimsPrincipalProvider.ClaimsPrincipal;
            ExtendedSearchFilterSet filterSet = new ExtendedSearchFilterSet();
            filterSet.Clear();
            filterSet.WildcardSearch = searchConfiguration.WildCardSearch;
            filterSet.QuickSearch = quickSearch;
            filterSet.SearchCatalogs = searchConfiguration.SearchCatalogs && claimsPrincipal.HasColibriPermission(Permission.SearchSampleAllowed);
            filterSet.SearchSubstrates = searchConfiguration.SearchSubstrates && claimsPrincipal.HasColibriPermission(Permission.SubstrateR);
            filterSet.SearchQcJobs = searchConfiguration.SearchQcJobs && claimsPrincipal.HasColibriPermission(Permission.SearchQcJobsAllowed);

            filterSet.SearchCatalogs = searchConfiguration.SearchCatalogs && claimsPrincipal.HasColibriPermission(Permission.SearchSampleAllowed);
            // Brands, sub-brands and SKUs all depend on the single BrandView permission.
            filterSet.SearchBrands= searchConfiguration.SearchBrands && claimsPrincipal.HasColibriPermission(Permission.BrandView);
            filterSet.SearchSubBrands = searchConfiguration.SearchSubBrands && claimsPrincipal.HasColibriPermission(Permission.BrandView);
            // The configuration calls SKUs brand items, and this line links the two names.
            filterSet.SearchSkus = searchConfiguration.SearchBrandItems && claimsPrincipal.HasColibriPermission(Permission.BrandView);
            filterSet.SearchQcJobs = searchConfiguration.SearchQcJobs && claimsPrincipal.HasColibriPermission(Permission.SearchQcJobsAllowed);
            filterSet.SearchRecipes = searchConfiguration.SearchRecipes && claimsPrincipal.HasColibriPermission(Permission.SearchRecipeAllowed);
            // Standards and samples use the same sample search permission as catalogs.
            filterSet.SearchStandards = searchConfiguration.SearchStandards && claimsPrincipal.HasColibriPermission(Permission.SearchSampleAllowed);
            filterSet.SearchColorQuality = searchConfiguration.SearchColorQuality && claimsPrincipal.HasColibriPermission(Permission.SearchColorQualityAllowed);
            filterSet.SearchSample = searchConfiguration.SearchSample && claimsPrincipal.HasColibriPermission(Permission.SearchSampleAllowed);
            // Predictions reuse the recipe search permission.
            filterSet.SearchPrediction = searchConfiguration.SearchPrediction && claimsPrincipal.HasColibriPermission(Permission.SearchRecipeAllowed);

            filterSet.SearchRecipeColorByPhysicalSample = searchConfiguration.SearchRecipeColorByPhysicalSample;
            filterSet.SearchRecipeColorByPredictedSample = searchConfiguration.SearchRecipeColorByPredictedSample;
            filterSet.SearchRecipeColorByStandardSample = searchConfiguration.SearchRecipeColorByStandardSample;
            filterSet.SearchRecipeColorByTargetSample = searchConfiguration.SearchRecipeColorByTargetSample;
            filterSet.SearchQcJobColorByStandardSample = searchConfiguration.SearchQcColorByStandardSample;
            filterSet.SearchQcJobColorByPhysicalSample = searchConfiguration.SearchQcColorByPhysicalSample;

            filterSet.SearchCatalogInFolder = searchConfiguration.SearchCatalogInFolder;
            filterSet.SearchCatalogInQcJob = searchConfiguration.SearchCatalogInQcJob;
            filterSet.SearchCatalogInRecipe = searchConfiguration.SearchCatalogInRecipe;

            // this is hardcoded for now. The checkbox was removed from the UI, so the substrates aren't really searched in folders or recipes atm
            filterSet.SearchSubstratesInFolder = true;

            filterSet.SearchStandardInFolder = searchConfiguration.SearchStandardInFolder;
            filterSet.SearchStandardInQcJob = searchConfiguration.SearchStandardInQcJob;
            filterSet.SearchStandardInRecipe = searchConfiguration.SearchStandardInRecipe;
            filterSet.SearchSampleInQcJob = searchConfiguration.SearchSampleInQcJob;
            filterSet.SearchSampleInRecipe = searchConfiguration.SearchSampleInRecipe;

            // always fill in the folder paths, because otherwise we cannot show the path on the frontend after
            // we apply the permissions
            filterSet.FillInFolderPaths = true;

            // The user's groups from the claims are stored in the set, so they go to the
            // repository together with the search criteria.
            filterSet.AddUserGroups(claimsPrincipal.UserGroupsFromClaims());

            // Custom Properties should be searched for all elements, because getting the file is not relevant here
            filterSet.ExcludeCustomProperties = false;
            filterSet.ExcludePrivateCustomProperties = false;

            // Master standard inclusion, dependent standard inclusion and standard grouping are
            // taken from the configuration as they are.
            filterSet.IncludeMasterStandard = searchConfiguration.IncludeMasterStandard;
            filterSet.IncludeDependentStandard = searchConfiguration.IncludeDependentStandard;
            filterSet.GroupStandards = searchConfiguration.GroupStandards;

            return filterSet;
        }

        /// <summary>
        /// Writes quick-search defaults into the caller's configuration and filter before anything
        /// else, so both objects are still changed after this method returns. A complete L, a, b
        /// triple makes this a color search, and the text criterion is then ignored. Otherwise the
        /// one searchCriteria string is applied as name, id, Guid and custom property value,
        /// according to the filter's SearchBy flags. The default sample status is added in both
        /// cases.
        /// </summary>
        public ExtendedSearchFilterSet CreateQuickSearchFilterSet(
			SearchConfiguration searchConfiguration,
			SearchFilter searchFilter,
			string searchCriteria,
			double? l,
			double? a,
			double? b,
			QuickSearchCustomPropertiesContainerHolder customPropertiesContainerHolder)
        {
            // Must run before CreateExtendedSearchFilterSet, because that call reads
            // WildCardSearch, SearchSample and SearchPrediction from the configuration that these
            // defaults have just set. As a result, sample and prediction searches are off in the
            // set.
            SetQuickSearchNonUiDefaults(searchConfiguration, searchFilter);
            log.Debug("Creating filter set for quick search.");
            ExtendedSearchFilterSet filterSet = CreateExtendedSearchFilterSet(searchConfiguration, quickSearch:true);

            // All three coordinates must be present. If any one is missing, the call goes to the
            // text criteria instead.
            if (l.HasValue && a.HasValue && b.HasValue)
            {
                filterSet.L = l;
                filterSet.a = a;
                filterSet.b = b;

                // Only one tolerance is set, chosen in the order DeltaE00, then DeltaE, then
                // DeltaECmc. If none of them has a value, the set gets no tolerance.
                if (searchFilter.DeltaE00.HasValue)
                {
                    filterSet.DeltaE00 = searchFilter.DeltaE00.GetValueOrDefault(3);
                }
                else if (searchFilter.DeltaE.HasValue)
                {
                    filterSet.DeltaE = searchFilter.DeltaE.GetValueOrDefault(3); 
                }
                else if(searchFilter.DeltaECmc.HasValue)
                {
                    filterSet.DeltaECmc = searchFilter.DeltaECmc.GetValueOrDefault(3); 
                }
            }
            else
            {
                log.Debug("Preparing filter set for quick search.");
                if (searchFilter.SearchByName)
                {
                    AddName(searchCriteria, filterSet);
                }

                if (searchFilter.SearchById)
                {
                    AddId(searchCriteria, filterSet);
                }

                // The Guid is added only when the whole criterion parses as one. The same text has
                // already been added as name and id above when those flags are on.
                if (searchFilter.SearchByGuid && Guid.TryParse(searchCriteria, out Guid pk))
                {
                    filterSet.AddPrimaryKeys(pk);
                }

                // Each entity kind that the set searches gets its own dictionary, built from that
                // kind's container and the one criterion. When GetCustomProperties returns null
                // because a container is missing, an empty dictionary is assigned for that kind
                // instead.
                if (searchFilter.SearchByCustomProperties && !string.IsNullOrEmpty(searchCriteria))
                {
                    Dictionary<string, string> customPropertiesCatalog;
                    if (filterSet.SearchCatalogs)
                    {
                        customPropertiesCatalog = GetCustomProperties(customPropertiesContainerHolder.CatalogCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesCatalog != null)
                        {
                            filterSet.AddCatalogPropertyTypeIdValue(customPropertiesCatalog);
                        }
                        else
                        {
                            filterSet.CatalogPropertyTypeIdValues = new Dictionary<string, string>();
                        }
                    }

                    if (filterSet.SearchSubstrates)
                    {
                        Dictionary<string, string> customPropertiesSubstrate = GetCustomProperties(customPropertiesContainerHolder.SubstrateCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesSubstrate != null)
                        {
                            filterSet.AddSubstratePropertyTypeIdValue(customPropertiesSubstrate);
                        }
                        else
                        {
                            filterSet.SubstratePropertyTypeIdValues = new Dictionary<string, string>();
                        }
                    }

                    if (filterSet.SearchBrands)
                    {
                        Dictionary<string, string> customPropertiesBrand = GetCustomProperties(customPropertiesContainerHolder.BrandCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesBrand != null)
                        {
                            filterSet.AddBrandPropertyTypeIdValue(customPropertiesBrand);
                        }
                        else
                        {
                            filterSet.BrandPropertyTypeIdValues = new Dictionary<string, string>();
                        }
                    }

                    if (filterSet.SearchSkus)
                    {
                        Dictionary<string, string> customPropertiesBrandSku = GetCustomProperties(customPropertiesContainerHolder.SkuCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesBrandSku != null)
                        {
                            filterSet.AddSkuPropertyTypeIdValue(customPropertiesBrandSku);
                        }
                        else
                        {
                            filterSet.SkuPropertyTypeIdValues = new Dictionary<string, string>();
                        }
                    }

                    // A QC job search adds both job custom properties and sample custom
                    // properties.
                    if (filterSet.SearchQcJobs)
                    {
                        Dictionary<string, string> customPropertiesJob = GetCustomProperties(customPropertiesContainerHolder.JobCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesJob != null)
                        {
                            filterSet.AddJobPropertyTypeIdValue(customPropertiesJob);
                        }
                        else
                        {
                            filterSet.JobPropertyTypeIdValues = new Dictionary<string, string>();
                        }

                        Dictionary<string, string> customPropertiesSampleQcJob = GetCustomProperties(customPropertiesContainerHolder.SampleCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesSampleQcJob != null)
                        {
                            filterSet.AddSamplePropertyTypeIdValue(customPropertiesSampleQcJob);
                        }
                        else
                        {
                            filterSet.SamplePropertyTypeIdValues = new Dictionary<string, string>();
                        }
                    }

                    if (filterSet.SearchRecipes)
                    {
                        Dictionary<string, string> customPropertiesRecipe = GetCustomProperties(customPropertiesContainerHolder.ResultCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesRecipe != null)
                        {
                            filterSet.AddResultPropertyTypeIdValue(customPropertiesRecipe);
                        }
                        else
                        {
                            filterSet.ResultPropertyTypeIdValues = new Dictionary<string, string>();
                        }
                    }

                    if (filterSet.SearchStandards)
                    {
                        Dictionary<string, string> customPropertiesStandard = GetCustomProperties(customPropertiesContainerHolder.StandardCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesStandard != null)
                        {
                            filterSet.AddStandardPropertyTypeIdValue(customPropertiesStandard);
                        }
                        else
                        {
                            filterSet.StandardPropertyTypeIdValues = new Dictionary<string, string>();
                        }
                    }

                    // The !SearchQcJobs guard stops the sample properties from being added a
                    // second time when the QC job branch above has already added them.
                    if (filterSet.SearchSample && !filterSet.SearchQcJobs)
                    {
                        Dictionary<string, string> customPropertiesSample = GetCustomProperties(customPropertiesContainerHolder.SampleCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesSample != null)
                        {
                            filterSet.AddSamplePropertyTypeIdValue(customPropertiesSample);
                        }
                        else
                        {
                            filterSet.SamplePropertyTypeIdValues = new Dictionary<string, string>();
                        }
                    }

                    // A color quality search adds both color quality custom properties and job
                    // measurement custom properties.
                    if (filterSet.SearchColorQuality)
                    {
                        Dictionary<string, string> CustomPropertiesEvaluaiton = GetCustomProperties(customPropertiesContainerHolder.ColorQualityCustomPropertiesContainer, searchCriteria);
                        if (CustomPropertiesEvaluaiton != null)
                        {
                            filterSet.AddColorQualityPropertyTypeIdValue(CustomPropertiesEvaluaiton);
                        }
                        else
                        {
                            filterSet.ColorQualityPropertyTypeIdValues = new Dictionary<string, string>();
                        }

                        Dictionary<string, string> customPropertiesJobMeasurement = GetCustomProperties(customPropertiesContainerHolder.JobMeasurementCustomPropertiesContainer, searchCriteria);
                        if (customPropertiesJobMeasurement != null)
                        {
                            filterSet.AddJobMeasurementPropertyTypeIdValue(customPropertiesJobMeasurement);
                        }
                        else
                        {
                            filterSet.JobMeasurementPropertyTypeIdValue = new Dictionary<string, string>();
                        }
                    }
                }
            }


            // Added after both branches, so a quick search always carries the default sample
            // status. Advanced search adds it only when no status filter is used.
            filterSet.AddDefaultSampleStatus();

            log.Debug("Init quick search done.");
            return filterSet;
        }



        /// <summary>
        /// Unlike quick search, each criterion comes from its own field of searchFilter, and the
        /// configuration is left unchanged. Custom properties use the overload of
        /// GetCustomProperties that takes only checked, filled fields, with one container for each
        /// entity kind. The subfolder lookup is the only awaited step, so cancellationToken is
        /// passed only to the folder repository.
        /// </summary>
        public async Task<ExtendedSearchFilterSet> CreateAdvancedSearchFilterSetAsync(SearchConfiguration searchConfiguration,
            SearchFilter searchFilter,
            CustomPropertiesContainer standardCustomPropertiesContainer,
            CustomPropertiesContainer catalogCustomPropertiesContainer,
            CustomPropertiesContainer sampleCustomPropertiesContainer,
            CustomPropertiesContainer resultCustomPropertiesContainer,
            CustomPropertiesContainer jobCustomPropertiesContainer,
            CustomPropertiesContainer colorQualityCustomPropertiesContainer,
            CustomPropertiesContainer jobMeasurementCustomPropertiesContainer,
            CustomPropertiesContainer substrateCustomPropertiesContainer,
            CustomPropertiesContainer brandCustomPropertiesContainer,
            CustomPropertiesContainer skuCustomPropertiesContainer,
            CancellationToken cancellationToken) 
        {
            log.Debug("Creating filter set for advanced search.");
            ExtendedSearchFilterSet filterSet = CreateExtendedSearchFilterSet(searchConfiguration, quickSearch: false);

            log.Debug("Preparing filter set for advanced search.");
            #region General
            // Name Search
            if (searchFilter.SearchByName)
            {
                AddName(searchFilter.Name, filterSet);
            }

            // Id Search
            if (searchFilter.SearchById)
            {
                AddId(searchFilter.Id, filterSet);
            }

            // Color
            if (searchFilter.SearchByColor)
            {
                // The coordinates are copied whenever SearchByColor is set, even when they are
                // null.
                filterSet.L = searchFilter.CieL;
                filterSet.a = searchFilter.Ciea;
                filterSet.b = searchFilter.Cieb;
                // Uses the same tolerance order as quick search, but the last branch always
                // assigns DeltaECmc. When no tolerance has a value, DeltaECmc is therefore set to
                // null.
                if (searchFilter.DeltaE00.HasValue)
                {
                    filterSet.DeltaE00 = searchFilter.DeltaE00;
                }
                else if (searchFilter.DeltaE.HasValue)
                {
                    filterSet.DeltaE = searchFilter.DeltaE;
                }
                else
                {
                    filterSet.DeltaECmc = searchFilter.DeltaECmc;
                }
            }

            // Contrast
            if (searchFilter.SearchByContrast)
            {
                // Contrast and its allowed deviation are copied as a pair.
                filterSet.Contrast = searchFilter.Contrast;
                filterSet.DeltaContrast = searchFilter.DeltaContrast;
            }

            // Sample Status
            if (searchFilter.SearchBySampleStatus)
            {
                // Each ticked status is added. If SearchBySampleStatus is set but no status is
                // ticked, no status is added and the default status is not added either.
                if (searchFilter.SampleStatusUndefined)
                {
                    filterSet.AddStatus(SampleLifeCycleStatusEnum.Invalid);
                    filterSet.AddStatus(null); // there is no invalid state in the system anymore, so viewing undefined could have state null or invalid(for historical data)
                }

                if (searchFilter.SampleStatusDevelopment)
                {
                    filterSet.AddStatus(SampleLifeCycleStatusEnum.Development);
                }

                if (searchFilter.SampleStatusApproved)
                {
                    filterSet.AddStatus(SampleLifeCycleStatusEnum.Approved);
                }
                if (searchFilter.SampleStatusExpired)
                {
                    filterSet.AddStatus(SampleLifeCycleStatusEnum.Expired);
                }
                if (searchFilter.SampleStatusArchived)
                {
                    filterSet.AddStatus(SampleLifeCycleStatusEnum.Archived);
                }
                if (searchFilter.SampleStatusHistorized)
                {
                    filterSet.AddStatus(SampleLifeCycleStatusEnum.Historized);
                }
            }
            else
            {
                // Without a status filter, the same default status as in quick search is applied.
                filterSet.AddDefaultSampleStatus();
            }

            // Called whether or not SearchByRecipeType is set, because HandleRecipeTypes checks
            // that flag itself.
            HandleRecipeTypes(searchFilter, filterSet);
            
            #endregion

            #region Properties
            if (searchFilter.SearchByCustomProperties)
            {
                Dictionary<string, string> customPropertyTypeIdValues;
                if (filterSet.SearchCatalogs)
                {
                    customPropertyTypeIdValues = GetCustomProperties(catalogCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddCatalogPropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }

                if (filterSet.SearchSubstrates)
                {
                    customPropertyTypeIdValues = GetCustomProperties(substrateCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddSubstratePropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }

                // Brand properties apply when either brands or sub-brands are searched.
                if (filterSet.SearchBrands || filterSet.SearchSubBrands)
                {
                    customPropertyTypeIdValues = GetCustomProperties(brandCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddBrandPropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }

                if (filterSet.SearchSkus)
                {
                    customPropertyTypeIdValues = GetCustomProperties(skuCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddSkuPropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }

                if (filterSet.SearchQcJobs)
                {
                    customPropertyTypeIdValues = GetCustomProperties(jobCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddJobPropertyTypeIdValue(customPropertyTypeIdValues);
                    }

                    // Within a QC job search, sample properties come from the sample container,
                    // and the later sample block then skips them.
                    customPropertyTypeIdValues = GetCustomProperties(sampleCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddSamplePropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }

                if (filterSet.SearchRecipes)
                {
                    customPropertyTypeIdValues = GetCustomProperties(resultCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddResultPropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }

                if (filterSet.SearchStandards)
                {
                    customPropertyTypeIdValues = GetCustomProperties(standardCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddStandardPropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }

                if (filterSet.SearchSample && !filterSet.SearchQcJobs)
                {
                    customPropertyTypeIdValues = GetCustomProperties(sampleCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddSamplePropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }

                if (filterSet.SearchColorQuality)
                {
                    customPropertyTypeIdValues = GetCustomProperties(colorQualityCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddColorQualityPropertyTypeIdValue(customPropertyTypeIdValues);
                    }

                    customPropertyTypeIdValues = GetCustomProperties(jobMeasurementCustomPropertiesContainer);
                    if (customPropertyTypeIdValues != null)
                    {
                        filterSet.AddJobMeasurementPropertyTypeIdValue(customPropertyTypeIdValues);
                    }
                }
            }
            #endregion

            #region More

            // Modification Date
            if (searchFilter.ModificationDateBeforeChecked)
            {
                // Modification dates need both the checkbox and a value.
                if (searchFilter.ModificationDateBefore.HasValue)
                {
                    filterSet.ModificationDateBefore = searchFilter.ModificationDateBefore;
                }
            }

            if (searchFilter.ModificationDateAfterChecked)
            {
                if (searchFilter.ModificationDateAfter.HasValue)
                {
                    filterSet.ModificationDateAfter = searchFilter.ModificationDateAfter;
                }
            }

            // Creation dates have no checkbox here, so any value present is applied.
            if (searchFilter.CreationDateBefore.HasValue)
            {
                filterSet.CreationDateBefore = searchFilter.CreationDateBefore;
            }

            if (searchFilter.CreationDateAfter.HasValue)
            {
                filterSet.CreationDateAfter = searchFilter.CreationDateAfter;
            }

            // Colorant Set
            if (searchFilter.SearchByColorantSetOid)
            {
                filterSet.AddColorantSetOid(searchFilter.ColorantSetOid ?? Guid.Empty);
            }
            #endregion

            #region Folder
            if (searchFilter.SearchByFolder)
            {
                if (searchFilter.IncludeSubfolders)
                {
                    // With subfolders, the repository returns the folders under SearchFolderOid
                    // for the current user state as one flat list, and the Oid of each folder is
                    // added to the set.
                    IList<Folder> folders = await folderRepository.GetFoldersRecursiveFlattenedAsync(userState, 
                        searchFilter.SearchFolderOid ?? Guid.Empty, depth: -1,
                        cancellationToken: cancellationToken)
                        .ConfigureAwait(false);

                    filterSet.AddFolderPks(folders.Select(el => el.Oid));
                }
                else
                {
                    filterSet.AddFolderPks(searchFilter.SearchFolderOid ?? Guid.Empty);
                }
            }
            #endregion

            #region Properties
            if (!string.IsNullOrEmpty(searchFilter.StandardName))
            {
                // The standard name always gets wildcards, whatever the wildcard setting, while
                // the standard id below is matched exactly as entered.
                filterSet.StandardName = AddWildcards(searchFilter.StandardName);
            }

            if (!string.IsNullOrEmpty(searchFilter.StandardId))
            {
                filterSet.StandardId = searchFilter.StandardId;
            }

            if (!string.IsNullOrEmpty(searchFilter.BrandName))
            {
                // The brand name is stored with wildcards. When the configuration asks for brands
                // or sub-brands, it is also added as a name criterion. This check reads the
                // configuration, not the permission-gated flags of the set.
                filterSet.BrandName = AddWildcards(searchFilter.BrandName);
                if (searchConfiguration.SearchBrands || searchConfiguration.SearchSubBrands)
                {
                    filterSet.AddNames(AddWildcards(searchFilter.BrandName));
                }
            }

            if (searchFilter.SkuOid.HasValue)
            {
                filterSet.SkuOid = searchFilter.SkuOid;
            }

            if (searchFilter.GroupOid.HasValue)
            {
                filterSet.GroupOid = searchFilter.GroupOid;
            }

            if (searchFilter.SubstrateOid.HasValue)
            {
                filterSet.SubstrateOid = searchFilter.SubstrateOid;
            }

            if (searchFilter.BrandOid.HasValue)
            {
                filterSet.BrandOid = searchFilter.BrandOid;
            }

            if (searchFilter.SubBrandOid.HasValue)
            {
                filterSet.SubBrandOid = searchFilter.SubBrandOid;
            }

            if (searchFilter.BrandStatus.HasValue)
            {
                filterSet.BrandStatus = searchFilter.BrandStatus;
            }

            if (searchFilter.ColorQualityJobStatus.HasValue)
            {
                filterSet.ColorQualityJobStatus = searchFilter.ColorQualityJobStatus;
            }

            if (searchFilter.ExcludeSamplesInRecipes.HasValue)
            {
                // The filter's ExcludeSamplesInRecipes is stored as ExcludeSamplesInResults, and
                // only when the filter holds a value.
                filterSet.ExcludeSamplesInResults = searchFilter.ExcludeSamplesInRecipes.Value;
            }
            #endregion
            log.Debug("Init search done.");
            return filterSet;
        }

        /// <summary>
        /// Adds a recipe type only for each type the user checked, as its stored RECIPE_TYPE
        /// number.
        /// </summary>
        private static void HandleRecipeTypes(SearchFilter searchFilter, ExtendedSearchFilterSet filterSet)
        {
            // When SearchByRecipeType is off, nothing is added, whatever the individual type flags
            // hold.
            if (searchFilter.SearchByRecipeType)
            {
                if (searchFilter.RecipeTypeMaster)
                {
                    filterSet.AddRecipeType((int)RECIPE_TYPE.MASTER);
                }

                if (searchFilter.RecipeTypeProduced)
                {
                    filterSet.AddRecipeType((int)RECIPE_TYPE.PRODUCED);
                }

                if (searchFilter.RecipeTypeDevelopment)
                {
                    filterSet.AddRecipeType((int)RECIPE_TYPE.DEVELOPMENT);
                }

                if (searchFilter.RecipeTypeInProduction)
                {
                    filterSet.AddRecipeType((int)RECIPE_TYPE.INPRODUCTION);
                }
            }
        }

        /// <summary>
        /// Returns null, with a debug log entry, when the text yields no numbers or when the number
        /// of values matches no known spectrum format. Otherwise the calculator converts the
        /// values, treating them as not bandpass corrected.
        /// </summary>
        public IColorCoordinate ParseColorCoordinateFromSpectrum(string s)
        {
            double[] spectrum = spectralDataParser.GetDoublesFromString(s);
            if (spectrum == null || spectrum.Length == 0)
            {
                log.DebugFormat("Could not parse '{0}' to a spectrum.", s);
                return null;
            }

            // The value count alone selects the spectrum format, so valid numbers in an
            // unsupported count are rejected.
            if (SpectrumFormat.GetSpectrumFormatByValuesCount(spectrum.Length) == null)
            {
                log.DebugFormat("Spectrum '{0}' with length '{1}' is not supported.", s, spectrum.Length);
                return null;
            }

            return colorCoordinateCalculator.ColorCoordFromSpectrum(spectrum, BandpassCorrectedState.NotCorrected);
        }

        /// <summary>
        /// Runs the repository search, logs how long it took using UTC timestamps, then passes the
        /// same result list to post-processing and returns it. Cancellation during the repository
        /// call propagates to the caller. Cancellation during post-processing is caught and logged,
        /// and the list is still returned.
        /// </summary>
        public async Task<IList<SearchResult>> ExtendedSearchWithPostProcessingAsync(ExtendedSearchFilterSet filterSet,
            SearchFilter searchFilter,
            SearchConfiguration searchConfiguration, 
            SearchPostProcessingConfiguration searchPostProcessingConfiguration,
            bool isQuickSearch,
            CancellationToken cancellationToken)
        {
            DateTime beforeSearch = DateTime.UtcNow;
            log.DebugFormat("Calling Extended SearchRepository at '{0}'.", beforeSearch);
            IList<SearchResult> searchResults = await extendedSearchRepository.GetByFilterAsync(filterSet, cancellationToken)
                .ConfigureAwait(false);
            DateTime afterSearch = DateTime.UtcNow;
            log.DebugFormat("Search finished at '{0}', it took '{1}'.", afterSearch, afterSearch - beforeSearch);

            try
            {
                // Called synchronously with the same token once the awaited search has completed.
                searchPostProcessingService.PostProcess(searchResults, searchFilter, searchConfiguration,
                    searchPostProcessingConfiguration, isQuickSearch, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                log.Debug("Post-Processing task was cancelled.");
            }

            return searchResults;
        }
        #endregion

        /// <summary>
        /// Sets values that quick search does not take from the user: wildcard search on, only the
        /// master recipe type, and no sample or prediction search. It writes to the passed objects,
        /// so the caller sees these values afterwards.
        /// </summary>
        private static void SetQuickSearchNonUiDefaults(SearchConfiguration searchConfiguration, SearchFilter searchFilter)
        {
            searchConfiguration.WildCardSearch = true;
            searchFilter.RecipeTypeMaster = true;
            searchFilter.RecipeTypeDevelopment = false;
            searchFilter.RecipeTypeInProduction = false;
            searchFilter.RecipeTypeProduced = false;
            searchConfiguration.SearchSample = false;
            searchConfiguration.SearchPrediction = false;
        }
    }
}
