/*
 * Nine boolean import switches for CxF3 data, each stored under its own alias and changed through
 * SetValue. The eight Import* flags each name one kind of content, and UseSelectionMode is a
 * separate switch. Nothing here links the flags to one another, and every one starts false on a
 * new instance.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.Settings
{
    public class CxF3ImportSettings : ModelBase
    {
        /// <summary>
        /// Every flag here follows the same shape: a private field, an aliased public property and
        /// a SetValue setter. An added flag would need all three, like these.
        /// </summary>
        private bool importStandards;
        [ModelProperty(PropertyAlias = "ImSt")]
        public bool ImportStandards
        {
            get => importStandards;
            set => SetValue(ref importStandards, value);
        }

        private bool importTrials;
        [ModelProperty(PropertyAlias = "ImTr")]
        public bool ImportTrials
        {
            get => importTrials;
            set => SetValue(ref importTrials, value);
        }

        private bool importTargets;
        [ModelProperty(PropertyAlias = "ImTa")]
        public bool ImportTargets
        {
            get => importTargets;
            set => SetValue(ref importTargets, value);
        }

        private bool importSubstrates;
        [ModelProperty(PropertyAlias = "ImSu")]
        public bool ImportSubstrates
        {
            get => importSubstrates;
            set => SetValue(ref importSubstrates, value);
        }

        private bool importColorants;
        [ModelProperty(PropertyAlias = "ImCo")]
        public bool ImportColorants
        {
            get => importColorants;
            set => SetValue(ref importColorants, value);
        }

        private bool importPredicteds;
        [ModelProperty(PropertyAlias = "ImPr")]
        public bool ImportPredicteds
        {
            get => importPredicteds;
            set => SetValue(ref importPredicteds, value);
        }

        private bool importRecipes;
        [ModelProperty(PropertyAlias = "ImRe")]
        public bool ImportRecipes
        {
            get => importRecipes;
            set => SetValue(ref importRecipes, value);
        }

        private bool importBatchCorrections;
        [ModelProperty(PropertyAlias = "ImBaCo")]
        public bool ImportBatchCorrections
        {
            get => importBatchCorrections;
            set => SetValue(ref importBatchCorrections, value);
        }

        /// <summary>
        /// Unlike the others, this switch names a mode rather than a kind of content. It is stored
        /// and set in exactly the same way.
        /// </summary>
        private bool useSelectionMode;
        [ModelProperty(PropertyAlias = "UsSeMo")]
        public bool UseSelectionMode
        {
            get => useSelectionMode;
            set => SetValue(ref useSelectionMode, value);
        }
    }
}
