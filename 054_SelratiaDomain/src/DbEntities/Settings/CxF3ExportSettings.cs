/*
 * Export options for CxF3: a set of exclusion flags plus an illuminant/observer choice stored as
 * an integer id. The StdIlluminantObserver property is a transient view over
 * StdIlluminantObserverId; it translates in both directions and falls back to D50TwoDegree. Four
 * flags carry no ModelProperty attribute and set through SetValuePersistent. The three
 * recipe-export flags and the id carry aliases and set through SetValue.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.Settings
{
    public class CxF3ExportSettings : ModelBase
    {
        private bool excludeOverBlackSpectra;
        public bool ExcludeOverBlackSpectra
        {
            get => excludeOverBlackSpectra;
            set => SetValuePersistent(ref excludeOverBlackSpectra, value);
        }

        [Transient(PropertyAlias = "StIlOb")]
        public StdIlluminantObserver StdIlluminantObserver
        {
            // When TryFromId yields null for an unmatched id, the D50TwoDegree default is
            // returned, but the stored id keeps its unmatched value. Assigning null stores the
            // default's id instead.
            get => StdIlluminantObserver.TryFromId(StdIlluminantObserverId) ?? Default();
            set => StdIlluminantObserverId = value?.Id ?? Default().Id;
        }

        /// <summary>
        /// Initialized to the default's id, so a fresh instance reads back D50TwoDegree before
        /// anything is set.
        /// </summary>
        private int stdIlluminantObserverId = Default().Id;

        [ModelProperty(PropertyAlias = "StIlObId")]
        public int StdIlluminantObserverId
        {
            get => stdIlluminantObserverId;
            set => SetValue(ref stdIlluminantObserverId, value);
        }

        private bool excludeSpectralValuesInRecipeExport;
        [ModelProperty(PropertyAlias = "ExSpVa")]
        public bool ExcludeSpectralValuesInRecipeExport
        {
            get => excludeSpectralValuesInRecipeExport;
            set => SetValue(ref excludeSpectralValuesInRecipeExport, value);
        }

        private bool excludeSolidRecipeInRecipeExport;
        [ModelProperty(PropertyAlias = "ExSoRe")]
        public bool ExcludeSolidRecipeInRecipeExport
        {
            get => excludeSolidRecipeInRecipeExport;
            set => SetValue(ref excludeSolidRecipeInRecipeExport, value);
        }

        private bool excludeColorDifferencesInRecipeExport;
        [ModelProperty(PropertyAlias = "ExCoDi")]
        public bool ExcludeColorDifferencesInRecipeExport
        {
            get => excludeColorDifferencesInRecipeExport;
            set => SetValue(ref excludeColorDifferencesInRecipeExport, value);
        }

        private bool excludeSubstrateOfSamples;
        public bool ExcludeSubstrateOfSamples
        {
            get => excludeSubstrateOfSamples;
            set => SetValuePersistent(ref excludeSubstrateOfSamples, value);
        }

        private bool excludeSubstrateOfRecipes;
        public bool ExcludeSubstrateOfRecipes
        {
            get => excludeSubstrateOfRecipes;
            set => SetValuePersistent(ref excludeSubstrateOfRecipes, value);
        }

        private bool excludeLabOfStandards;
        public bool ExcludeLabOfStandards
        {
            get => excludeLabOfStandards;
            set => SetValuePersistent(ref excludeLabOfStandards, value);
        }

        /// <summary>
        /// This is a method, not a cached field, so each fallback reads
        /// StdIlluminantObserver.D50TwoDegree at call time.
        /// </summary>
        private static StdIlluminantObserver Default()
        {
            return StdIlluminantObserver.D50TwoDegree;
        }
    }
}
