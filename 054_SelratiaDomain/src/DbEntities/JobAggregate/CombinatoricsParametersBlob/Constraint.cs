/*
 * Each property keeps its value in a private field and writes it only through SetValuePersistent;
 * the short aliases serve as the stored keys.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob
{
    /// <summary>
    /// A limit on one ingredient's amount in the recipe calculation: lower and upper bound or a
    /// fixed value, each optional (null means unset, not zero), relative to the given baseline.
    /// </summary>
    public class Constraint : ModelBase
    {
        /// <summary>
        /// Identifies this constraint itself, apart from the ingredient it limits, which
        /// IngredientOid names.
        /// </summary>
        [ModelProperty(PropertyAlias = "CoOi")]
        public Guid ConstraintOid { get => constraintOid; set => SetValuePersistent(ref constraintOid, value); }

        [ModelProperty(PropertyAlias = "InOi")]
        public Guid IngredientOid { get => ingredientOid; set => SetValuePersistent(ref ingredientOid, value); }

        /// <summary>
        /// Null leaves this side open; a bound of 0 is a real limit at zero.
        /// </summary>
        [ModelProperty(PropertyAlias = "LoBo")]
        public double? LowerBound { get => lowerBound; set => SetValuePersistent(ref lowerBound, value); }

        [ModelProperty(PropertyAlias = "UpBo")]
        public double? UpperBound { get => upperBound; set => SetValuePersistent(ref upperBound, value); }

        /// <summary>
        /// The getter and setter use this.value because the setter's implicit value parameter hides
        /// the field of the same name.
        /// </summary>
        [ModelProperty(PropertyAlias = "Va")]
        public double? Value { get => this.value; set => SetValuePersistent(ref this.value, value); }

        /// <summary>
        /// The baseline that the bounds and the fixed value are measured against.
        /// </summary>
        [ModelProperty(PropertyAlias = "ReCoBaLi")]
        public RelativeConstraintBaseLine RelativeConstraintBaseLine
        {
            get => relativeConstraintBaseLine;
            set => SetValuePersistent(ref relativeConstraintBaseLine, value);
        }

        private Guid constraintOid;
        private Guid ingredientOid;
        private double? lowerBound;
        private double? upperBound;
        private double? value;
        private RelativeConstraintBaseLine relativeConstraintBaseLine;
    }
}
