/*
 * Persisted limits for binder and colorant sums: a fixed value plus lower and upper bounds for
 * each, an optimization mode per group, a flag for enforcing constraints in correction, and a unit
 * and base amount. All stored values go through SetValuePersistent. Each optimization mode is
 * stored under a Number property and exposed again under a second name that forwards to it, so
 * both names always agree.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob
{
    public class SumLimits : ModelBase, ISumLimits
    {
        /// <summary>
        /// Obsolete, so direct construction warns and points to the factory; the field initialisers
        /// still apply.
        /// </summary>
        [Obsolete("Please use ISumLimitsFactory instead!")]
        public SumLimits()
        {
        }
        /// <summary>
        /// Fix, Lower and Upper come as one set per group, and all six start at 0 on a new
        /// instance.
        /// </summary>
        [DefaultValue(0d)]
        [ModelProperty(PropertyAlias = "BiFi")]
        public double BinderFix { get => binderFix; set => SetValuePersistent(ref binderFix, value); }

        [DefaultValue(0d)]
        [ModelProperty(PropertyAlias = "BiLo")]
        public double BinderLower { get => binderLower; set => SetValuePersistent(ref binderLower, value); }

        [DefaultValue(0d)]
        [ModelProperty(PropertyAlias = "BiUp")]
        public double BinderUpper { get => binderUpper; set => SetValuePersistent(ref binderUpper, value); }

        [DefaultValue(0d)]
        [ModelProperty(PropertyAlias = "CoFi")]
        public double ColorantsFix { get => colorantsFix; set => SetValuePersistent(ref colorantsFix, value); }
        
        [DefaultValue(0d)]
        [ModelProperty(PropertyAlias = "CoLo")]
        public double ColorantsLower { get => colorantsLower; set => SetValuePersistent(ref colorantsLower, value); }

        [DefaultValue(0d)]
        [ModelProperty(PropertyAlias = "CoUp")]
        public double ColorantsUpper { get => colorantsUpper; set => SetValuePersistent(ref colorantsUpper, value); }

        [DefaultValue(PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION)]
        [ModelProperty(PropertyAlias = "NuOfBiLi")]
        public PIGMENT_OPTIMIZATION_MODE NumberOfBinderLimits { get => numberOfBinderLimits; set => SetValuePersistent(ref numberOfBinderLimits, value); }

        /// <summary>
        /// Alias without a ModelProperty attribute of its own: reads and writes pass through
        /// NumberOfBinderLimits, which holds the stored value.
        /// </summary>
        public PIGMENT_OPTIMIZATION_MODE BinderLimitsOptimizationMode
        {
            get => NumberOfBinderLimits;
            set => NumberOfBinderLimits = value;
        }
        
        [DefaultValue(PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION)]
        [ModelProperty(PropertyAlias = "NuOfCoLi")]
        public PIGMENT_OPTIMIZATION_MODE NumberOfColorantLimits { get => numberOfColorantLimits; set => SetValuePersistent(ref numberOfColorantLimits, value); }

        /// <summary>
        /// Same forwarding as the binder alias, onto NumberOfColorantLimits.
        /// </summary>
        public PIGMENT_OPTIMIZATION_MODE ColorantLimitsOptimizationMode
        {
            get => NumberOfColorantLimits;
            set => NumberOfColorantLimits = value;
        }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "EnCoInCo")]
        public bool EnforceConstraintsInCorrection { get => enforceConstraintsInCorrection; set => SetValuePersistent(ref enforceConstraintsInCorrection, value); }

        [DefaultValue(MIN_MAX_UNIT.Solids)]
        [ModelProperty(PropertyAlias = "MiMaUn")]
        public MIN_MAX_UNIT MinMaxUnit { get => minMaxUnit; set => SetValuePersistent(ref minMaxUnit, value); }

        /// <summary>
        /// Method form of MinMaxUnit, returning the same value.
        /// </summary>
        public MIN_MAX_UNIT GetMinMaxUnit()
        {
            return MinMaxUnit;
        }

        [DefaultValue(100d)]
        [ModelProperty(PropertyAlias = "MiMaBaAm")]
        public double MinMaxBaseAmount { get => minMaxBaseAmount; set => SetValuePersistent(ref minMaxBaseAmount, value); }

        /// <summary>
        /// Method form of MinMaxBaseAmount, returning the same value.
        /// </summary>
        public double GetMinMaxBaseAmount()
        {
            return MinMaxBaseAmount;
        }

        /// <summary>
        /// Initialised to match its DefaultValue(true), so a new instance enforces constraints; the
        /// other fields start at CLR defaults except the base amount.
        /// </summary>
        private bool enforceConstraintsInCorrection = true;

        private double binderFix;
        private double binderLower;
        private double binderUpper;
        private double colorantsFix;
        private double colorantsLower;
        private double colorantsUpper;
        private PIGMENT_OPTIMIZATION_MODE numberOfBinderLimits;
        private PIGMENT_OPTIMIZATION_MODE numberOfColorantLimits;
        private MIN_MAX_UNIT minMaxUnit;
        /// <summary>
        /// Starts at 100, matching its DefaultValue attribute.
        /// </summary>
        private double minMaxBaseAmount = 100;
    }
}
