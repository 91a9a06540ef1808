/*
 * Holds the user's choices for an upcoming search: which kinds of item to look for (what flags),
 * where to look for each kind (where flags), and a GenericSearchTypeEnum matching the what flags.
 * Most flag setters recount the active filters into NumWhatFilters, NumWhereFilters and
 * NumFilters. Most what setters also look up the first allowed search type matching the current
 * flags. SetSearchType runs the other way, rewriting the what flags from a chosen type, which
 * re-derives the type through those same setters. Derivation is skipped while
 * DeserializationContext reports deserialization, so setting flags then leaves SearchTypeEnum as
 * it is.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Domain.Search
{
    /// <summary>
    /// Model bilden beskriver hvilket søge krav brugeren har bestemt til en kommende søge operation
    /// </summary>
    public class SearchConfiguration : ModelBase
    {
        /// <summary>
        /// Field initializers have run by now, so the counts start from the defaults: ten what
        /// flags are on (all but SearchSubBrands) and five where flags sit under them, giving
        /// NumWhatFilters 10, NumWhereFilters 5 and NumFilters 15. The constructor does not run
        /// FromWhatPropertyToSearchType, so SearchTypeEnum starts null.
        /// </summary>
        public SearchConfiguration() { UpdateNumFilter(); }

        /// <summary>
        /// Each of the first eleven assignments goes through a setter that recounts. Nine of them
        /// also re-derive SearchTypeEnum from the flags as they stand at that moment, so the type
        /// can pass through intermediate values before the last one. The three standard options at
        /// the end only store the value.
        /// </summary>
        public void SetAllWhatPropertiesTo(bool b)
        {
            SearchRecipes = b;
            SearchQcJobs = b;
            SearchStandards = b;
            SearchCatalogs = b;
            SearchColorQuality = b;
            SearchPrediction = b;
            SearchSample = b;
            SearchSubstrates = b;
            SearchBrands = b;
            SearchSubBrands = b;
            SearchBrandItems = b;
            IncludeMasterStandard = b;
            IncludeDependentStandard = b;
            GroupStandards = b;
        }

        /// <summary>
        /// All of these except WildCardSearch recount filters. None re-derives SearchTypeEnum,
        /// since search-type matching compares what flags only.
        /// </summary>
        public void SetAllWherePropertiesTo(bool b)
        {
            SearchRecipeColorByStandardSample = b;
            SearchRecipeColorByPredictedSample = b;
            SearchRecipeColorByPhysicalSample = b;
            SearchRecipeColorByTargetSample = b;
            SearchQcColorByPhysicalSample = b;
            SearchStandardInFolder = b;
            SearchStandardInQcJob = b;
            SearchStandardInRecipe = b;
            SearchCatalogInFolder = b;
            SearchCatalogInRecipe = b;
            SearchCatalogInQcJob = b;
            SearchSampleInQcJob = b;
            SearchSampleInRecipe = b;
            WildCardSearch = b;
            SearchQcColorByStandardSample = b;
            SearchQcColorByStandardSample = b;
            SearchQcColorByStandardSample = b;
            SearchQcColorByStandardSample = b;
            SearchQcColorByStandardSample = b;
        }

        /// <summary>
        /// Setter pattern for what flags: store the value, recount all filters, then look for the
        /// allowed search type matching the new flag set. Both follow-up calls run even when the
        /// value is unchanged.
        /// </summary>
        private bool searchRecipes = true;
        [ModelProperty(PropertyAlias = "SeRe")]
        public bool SearchRecipes
        {
            get => searchRecipes;
            set
            {
                SetValue(ref searchRecipes, value);
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        private bool searchQcJobs = true;
        [ModelProperty(PropertyAlias = "SeQc")]
        public bool SearchQcJobs
        {
            get => searchQcJobs;
            set
            {

                SetValue(ref searchQcJobs, value);
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        private bool searchStandards = true;
        [ModelProperty(PropertyAlias = "SeSt")]
        public bool SearchStandards
        {
            get => searchStandards;
            set
            {
                SetValue(ref searchStandards, value);
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        private bool searchSubstrates = true;
        [ModelProperty(PropertyAlias = "SeSu")]
        public bool SearchSubstrates
        {
            get => searchSubstrates;
            set
            {
                SetValue(ref searchSubstrates, value);
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        private bool searchBrands = true;
        [ModelProperty(PropertyAlias = "SeBr")]
        public bool SearchBrands
        {
            get => searchBrands;
            set
            {

                SetValue(ref searchBrands, value);
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        /// <summary>
        /// Defaults to false, unlike the other what flags. For search-type matching it is OR-ed
        /// with SearchBrands, and FromSearchTypeToWhatProperties copies SearchBrands into it.
        /// </summary>
        private bool searchSubBrands;
        public bool SearchSubBrands
        {
            get => searchSubBrands;
            set
            {

                SetValue(ref searchSubBrands, value);
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        private bool searchBrandItems = true;
        [ModelProperty(PropertyAlias = "SeSk")]
        public bool SearchBrandItems
        {
            get => searchBrandItems;
            set
            {
                SetValue(ref searchBrandItems, value);                
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        private bool searchCatalogs = true;
        [ModelProperty(PropertyAlias = "SeCa")]
        public bool SearchCatalogs
        {
            get => searchCatalogs;
            set
            {
                SetValue(ref searchCatalogs, value);
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        private bool searchColorQuality = true;
        [ModelProperty(PropertyAlias = "SeCoQu")]
        public bool SearchColorQuality
        {
            get => searchColorQuality;
            set
            {
                SetValue(ref searchColorQuality, value);
                UpdateNumFilter();
                FromWhatPropertyToSearchType();
            }
        }

        /// <summary>
        /// Counted as a what filter but neither compared nor set by search-type matching, so
        /// changing it never alters SearchTypeEnum. SetSearchType leaves it false after clearing
        /// all what flags.
        /// </summary>
        private bool searchPrediction = true;
        [ModelProperty(PropertyAlias = "SePr")]
        public bool SearchPrediction
        {
            get => searchPrediction;
            set
            {
                SetValue(ref searchPrediction, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// Like SearchPrediction, it is counted but outside search-type matching, and SetSearchType
        /// leaves it false.
        /// </summary>
        private bool searchSample = true;
        [ModelProperty(PropertyAlias = "SeSa")]
        public bool SearchSample
        {
            get => searchSample;
            set
            {
                SetValue(ref searchSample, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// Where flags only store and recount. Each one counts toward NumWhereFilters only while
        /// its parent what flag (here SearchRecipes) is on, and keeps its value while that parent
        /// is off.
        /// </summary>
        private bool searchRecipeColorByStandardSample = true;
        [ModelProperty(PropertyAlias = "SeReCoSt")]
        public bool SearchRecipeColorByStandardSample
        {
            get => searchRecipeColorByStandardSample;
            set
            {
                SetValue(ref searchRecipeColorByStandardSample, value);
                UpdateNumFilter();
            }
        }

        private bool searchRecipeColorByPredictedSample;
        [ModelProperty(PropertyAlias = "SeReCoPr")]
        public bool SearchRecipeColorByPredictedSample
        {
            get => searchRecipeColorByPredictedSample;
            set
            {
                SetValue(ref searchRecipeColorByPredictedSample, value);
                UpdateNumFilter();
            }
        }

        private bool searchRecipeColorByPhysicalSample;
        [ModelProperty(PropertyAlias = "SeReCoPh")]
        public bool SearchRecipeColorByPhysicalSample
        {
            get => searchRecipeColorByPhysicalSample;
            set
            {
                SetValue(ref searchRecipeColorByPhysicalSample, value);
                UpdateNumFilter();
            }
        }

        private bool searchRecipeColorByTargetSample;
        [ModelProperty(PropertyAlias = "SeReCoTa")]
        public bool SearchRecipeColorByTargetSample
        {
            get => searchRecipeColorByTargetSample;
            set
            {
                SetValue(ref searchRecipeColorByTargetSample, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// The QC colour flags count only while SearchQcJobs is on.
        /// </summary>
        private bool searchQcColorByStandardSample = true;
        [ModelProperty(PropertyAlias = "SeQcCoSt")]
        public bool SearchQcColorByStandardSample
        {
            get => searchQcColorByStandardSample;
            set
            {
                SetValue(ref searchQcColorByStandardSample, value);
                UpdateNumFilter();
            }
        }

        private bool searchQcColorByPhysicalSample;
        [ModelProperty(PropertyAlias = "SeQcCoPh")]
        public bool SearchQcColorByPhysicalSample
        {
            get => searchQcColorByPhysicalSample;
            set
            {
                SetValue(ref searchQcColorByPhysicalSample, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// The standard location flags count only while SearchStandards is on.
        /// </summary>
        private bool searchStandardInFolder = true;
        [ModelProperty(PropertyAlias = "SeStInFo")]
        public bool SearchStandardInFolder
        {
            get => searchStandardInFolder;
            set
            {
                SetValue(ref searchStandardInFolder, value);
                UpdateNumFilter();
            }
        }

        private bool searchStandardInQcJob;
        [ModelProperty(PropertyAlias = "SeStInQc")]
        public bool SearchStandardInQcJob
        {
            get => searchStandardInQcJob;
            set
            {
                SetValue(ref searchStandardInQcJob, value);
                UpdateNumFilter();
            }
        }

        private bool searchStandardInRecipe;
        [ModelProperty(PropertyAlias = "SeStInRe")]
        public bool SearchStandardInRecipe
        {
            get => searchStandardInRecipe;
            set
            {
                SetValue(ref searchStandardInRecipe, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// The catalog location flags count only while SearchCatalogs is on.
        /// </summary>
        private bool searchCatalogInFolder = true;
        [ModelProperty(PropertyAlias = "SeCaInFo")]
        public bool SearchCatalogInFolder
        {
            get => searchCatalogInFolder;
            set
            {
                SetValue(ref searchCatalogInFolder, value);
                UpdateNumFilter();
            }
        }

        private bool searchCatalogInQcJob;
        [ModelProperty(PropertyAlias = "SeCaInQc")]
        public bool SearchCatalogInQcJob
        {
            get => searchCatalogInQcJob;
            set
            {
                SetValue(ref searchCatalogInQcJob, value);
                UpdateNumFilter();
            }
        }

        private bool searchCatalogInRecipe;
        [ModelProperty(PropertyAlias = "SeCaInRe")]
        public bool SearchCatalogInRecipe
        {
            get => searchCatalogInRecipe;
            set
            {
                SetValue(ref searchCatalogInRecipe, value);
                UpdateNumFilter();
            }
        }

        /// <summary>
        /// The sample location flags count only while SearchSample is on.
        /// </summary>
        private bool searchSampleInQcJob = true;
        [ModelProperty(PropertyAlias = "SeSaInQc")]
        public bool SearchSampleInQcJob
        {
            get => searchSampleInQcJob;
            set
            {
                SetValue(ref searchSampleInQcJob, value);
                UpdateNumFilter();
            }
        }

        private bool searchSampleInRecipe;
        [ModelProperty(PropertyAlias = "SeSaInRe")]
        public bool SearchSampleInRecipe
        {
            get => searchSampleInRecipe;
            set
            {
                SetValue(ref searchSampleInRecipe, value);
                UpdateNumFilter();
            }
        }


        /// <summary>
        /// Not part of any count, and unlike the other search flags its setter never triggers a
        /// recount.
        /// </summary>
        private bool wildCardSearch = true;
        public bool WildCardSearch
        {
            get => wildCardSearch;
            set => SetValue(ref wildCardSearch, value);
        }



        /// <summary>
        /// Always equals NumWhatFilters plus NumWhereFilters, because every step of UpdateNumFilter
        /// that increments it also increments exactly one of the other two. Only UpdateNumFilter
        /// writes it.
        /// </summary>
        private int numFilters;
        [ModelProperty(PropertyAlias = "NuFi")]
        public int NumFilters
        {
            get => numFilters;
            private set => SetValue(ref numFilters, value);
        }

        private int numWhatFilters;
        public int NumWhatFilters
        {
            get => numWhatFilters;
            private set => SetValue(ref numWhatFilters, value);
        }

        private int numWhereFilters;
        public int NumWhereFilters
        {
            get => numWhereFilters;
            private set => SetValue(ref numWhereFilters, value);
        }

        /// <summary>
        /// Setting this property directly changes only the enum; SetSearchType also rewrites the
        /// what flags. FromWhatPropertyToSearchType does not use this setter: it writes the field
        /// and raises the change notification itself.
        /// </summary>
        private GenericSearchTypeEnum? searchTypeEnum;
        [ModelProperty(PropertyAlias = "GeSeTyEn")]
        public GenericSearchTypeEnum? SearchTypeEnum
        {
            get => searchTypeEnum;
            set => SetValue(ref searchTypeEnum, value);
        }

        /// <summary>
        /// The three standard options assign their fields directly, without SetValue or a recount,
        /// and take no part in search-type matching.
        /// </summary>
        private bool includeMasterStandard;
        [ModelProperty(PropertyAlias = "InMaSt")]
        public bool IncludeMasterStandard { get => includeMasterStandard; set => includeMasterStandard = value; }

        private bool includeDependentStandard;
        [ModelProperty(PropertyAlias = "InDeSt")]
        public bool IncludeDependentStandard { get => includeDependentStandard; set => includeDependentStandard = value; }

        private bool groupStandards;
        [ModelProperty(PropertyAlias = "GrSt")]
        public bool GroupStandards { get => groupStandards; set => groupStandards = value; }

        /// <summary>
        /// The enum is stored first because FromSearchTypeToWhatProperties reads it. Each flag set
        /// there then re-derives the type, so the final SearchTypeEnum is the first allowed type
        /// matching the resulting flags, or Undefined if none matches. It equals newType only when
        /// that match leads back to it, or while deserializing, when re-derivation is skipped.
        /// </summary>
        public void SetSearchType(GenericSearchTypeEnum? newType)
        {
            SearchTypeEnum = newType;
            FromSearchTypeToWhatProperties();
        }

        public GenericSearchType GetGenericSearchType() => GenericSearchType.FromEnumOrDefault(SearchTypeEnum);

        /// <summary>
        /// Counts one what filter per enabled what flag, and one where filter per enabled where
        /// flag whose parent what flag is on. Example: only SearchStandards on, with
        /// SearchStandardInFolder and SearchStandardInQcJob on, gives NumWhatFilters 1,
        /// NumWhereFilters 2 and NumFilters 3. Substrates, brands, sub-brands, brand items,
        /// prediction and colour quality have no where flags.
        /// </summary>
        private void UpdateNumFilter()
        {
            int nf = 0, nfw = 0, nfh = 0;
            if (SearchRecipes)
            {
                nf  += 1;
                nfw += 1;
                if (SearchRecipeColorByStandardSample)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchRecipeColorByPredictedSample)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchRecipeColorByPhysicalSample)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchRecipeColorByTargetSample)
                {
                    nf  += 1;
                    nfh += 1;
                }
            }
            if (SearchStandards)
            {
                nf  += 1;
                nfw += 1;
                if (SearchStandardInFolder)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchStandardInQcJob)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchStandardInRecipe)
                {
                    nf  += 1;
                    nfh += 1;
                }
            }
            if (SearchSubstrates)
            {
                nf  += 1;
                nfw += 1;
            }
            if (SearchBrands)
            {
                nf  += 1;
                nfw += 1;
            }
            if (SearchSubBrands)
            {
                nf  += 1;
                nfw += 1;
            }
            if (SearchBrandItems)
            {
                nf  += 1;
                nfw += 1;
            }
            if (SearchCatalogs)
            {
                nf  += 1;
                nfw += 1;
                if (SearchCatalogInFolder)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchCatalogInQcJob)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchCatalogInRecipe)
                {
                    nf  += 1;
                    nfh += 1;
                }
            }
            if (SearchQcJobs)
            {
                nf  += 1;
                nfw += 1;
                if (SearchQcColorByStandardSample)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchQcColorByPhysicalSample)
                {
                    nf  += 1;
                    nfh += 1;
                }
            }
            if (SearchSample)
            {
                nf  += 1;
                nfw += 1;
                if (SearchSampleInQcJob)
                {
                    nf  += 1;
                    nfh += 1;
                }
                if (SearchSampleInRecipe)
                {
                    nf  += 1;
                    nfh += 1;
                }
            }
            if (SearchPrediction)
            {
                nfw += 1;
                nf  += 1;
            }
            if (SearchColorQuality)
            {
                nfw += 1;
                nf  += 1;
            }
            // Totals are built in locals and published at the end, with NumFilters last, so code
            // reacting to the NumFilters assignment finds the other two already updated.
            NumWhatFilters  = nfw;
            NumWhereFilters = nfh;
            NumFilters      = nf;
        }

        /// <summary>
        /// The target type is resolved once, before any flag changes, because every what setter
        /// below re-derives and overwrites searchTypeEnum, and reading it later would return an
        /// intermediate value. Clearing first leaves SearchPrediction, SearchSample and the three
        /// standard options false. The seven matched flags are then set from the type, with
        /// SearchSubBrands copying SearchBrands.
        /// </summary>
        private void FromSearchTypeToWhatProperties()
        {
            var st = GenericSearchType.FromEnumOrDefault(searchTypeEnum);
            SetAllWhatPropertiesTo(false);
            SearchStandards      = st.IncludeStandards();
            SearchCatalogs       = st.IncludeCatalogs();
            SearchSubstrates     = st.IncludeSubstrates();
            SearchColorQuality   = st.IncludeColorQualityJobs();
            SearchBrands         = st.IncludeBrands();
            SearchSubBrands      = SearchBrands;
            SearchBrandItems     = st.IncludeBrandItems();
            SearchRecipes        = st.IncludeRecipes();
        }

        /// <summary>
        /// Finds the first allowed search type whose seven include flags equal the current what
        /// flags, and stores it in the backing field. It returns early during deserialization, so
        /// setting flags one by one does not overwrite SearchTypeEnum.
        /// </summary>
        private void FromWhatPropertyToSearchType()
        {
            if (DeserializationContext.IsDeserializing)
                return;
            // The order must match tocheck below. Brands count as on when either SearchBrands or
            // SearchSubBrands is on, and SearchPrediction and SearchSample are not compared.
            var locals    = new [] { SearchStandards , SearchCatalogs , SearchSubstrates , SearchColorQuality , SearchBrands || SearchSubBrands , SearchBrandItems , SearchRecipes };
            // The allowed types depend on the current claims principal, resolved through
            // ServiceLocator on every call. The object factory must therefore be ready before any
            // what flag changes outside deserialization; the constructor does not reach this call.
            var allowedST = GenericSearchType.GetAllAllowedSearchTypes(ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal);
            foreach (var c in allowedST)
            {
                var tocheck   = new [] { c.IncludeStandards() , c.IncludeCatalogs() , c.IncludeSubstrates() , c.IncludeColorQualityJobs() , c.IncludeBrands() , c.IncludeBrandItems() , c.IncludeRecipes() };
                var sameModel = true;
                // Both arrays have seven entries, and a single mismatch makes sameModel false.
                // Example: with only SearchStandards and SearchCatalogs on, the match is a type
                // whose IncludeStandards and IncludeCatalogs are true and whose other five
                // includes are false.
                for (var i = 0; i < locals.Length && i < tocheck.Length; i++)
                {
                    sameModel &= locals[i] == tocheck[i];
                }
                if (sameModel)
                {
                    // The first match in the enumeration order wins. The field is written directly
                    // and the change raised here instead of going through the SearchTypeEnum
                    // setter.
                    searchTypeEnum = c.TypeEnum;
                    OnPropertyChanged(nameof(SearchTypeEnum));
                    return;
                }
            }
            // Reached when no allowed type matches, including when the allowed list is empty.
            searchTypeEnum = GenericSearchTypeEnum.Undefined;
            OnPropertyChanged(nameof(SearchTypeEnum));
        }
    }
}
