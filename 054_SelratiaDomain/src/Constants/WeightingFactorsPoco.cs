/*
 * Holds a mutable set of weighting factors and a sort weight mode, each starting from a fixed
 * value. Every setter passes its backing field by reference to ModelBase.SetValue, and every
 * property carries a short alias in its ModelProperty attribute.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.Constants
{
    public class WeightingFactorsPoco : ModelBase, IHasExpertSystemFactor
    {
        #region PublicProperties
        /// <summary>
        /// Starting values for a new instance: delta E 1000, contrast 200, metamerism 100, 50 and
        /// 50, cost 50, expert system 10000, mode BALANCED.
        /// </summary>
        private double deltaEWeightingFactor = 1000.0;
        private double contrastWeightingFactor = 200.0;
        private double metamerism1WeightingFactor = 100.0;
        private double metamerism2WeightingFactor = 50.0;
        private double metamerism3WeightingFactor = 50.0;
        private double costWeightingFactor = 50.0;
        private double expertSystemFactor = 10000.0;
        private SORT_WEIGHT_MODE mode = SORT_WEIGHT_MODE.BALANCED;

        /// <summary>
        /// The alias is written separately from the property name, so renaming the property leaves
        /// the alias as it is, and changing the alias is a separate edit.
        /// </summary>
        [ModelProperty(PropertyAlias = "DeEWeFa")]
        public double DeltaEWeightingFactor
        {
            get => deltaEWeightingFactor;
            set => SetValue(ref deltaEWeightingFactor, value);
        }

        [ModelProperty(PropertyAlias = "ConWeiFac")]
        public double ContrastWeightingFactor
        {
            get => contrastWeightingFactor;
            set => SetValue(ref contrastWeightingFactor, value);
        }
        [ModelProperty(PropertyAlias = "Me1WeFa")]
        public double Metamerism1WeightingFactor
        {
            get => metamerism1WeightingFactor;
            set => SetValue(ref metamerism1WeightingFactor, value);
        }

        [ModelProperty(PropertyAlias = "Me2WeFa")]
        public double Metamerism2WeightingFactor
        {
            get => metamerism2WeightingFactor;
            set => SetValue(ref metamerism2WeightingFactor, value);
        }

        [ModelProperty(PropertyAlias = "Me3WeFa")]
        public double Metamerism3WeightingFactor
        {
            get => metamerism3WeightingFactor;
            set => SetValue(ref metamerism3WeightingFactor, value);
        }

        [ModelProperty(PropertyAlias = "CosWeiFac")]
        public double CostWeightingFactor
        {
            get => costWeightingFactor;
            set => SetValue(ref costWeightingFactor, value);
        }

        /// <summary>
        /// Defaults to 10000, ten times the delta E factor and the largest of the starting values.
        /// </summary>
        [ModelProperty(PropertyAlias = "ExSyFa")]
        public double ExpertSystemFactor
        {
            get => expertSystemFactor;
            set => SetValue(ref expertSystemFactor, value);
        }

        /// <summary>
        /// Alias Mo; starts as BALANCED, the only SORT_WEIGHT_MODE value this class names.
        /// </summary>
        [ModelProperty(PropertyAlias = "Mo")]
        public SORT_WEIGHT_MODE Mode
        {
            get => mode;
            set => SetValue(ref mode, value);
        } 
        #endregion
    }
}
