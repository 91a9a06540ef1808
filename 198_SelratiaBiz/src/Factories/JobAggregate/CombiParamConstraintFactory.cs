/*
 * Builds Constraint entries for combinatorics parameters. The copy overload keeps the source's
 * ConstraintOid, so a copy has the same identity. The overload without an id gives the constraint
 * a new sequential Guid. The bounds and value are nullable and are stored as given, with no check
 * of their order.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class CombiParamConstraintFactory : EntityFactoryBase<Constraint>,
                                               ICombiParamConstraintFactory
    {
        /// <summary>
        /// Copies every field including ConstraintOid, so the original and the copy share the same
        /// constraint id.
        /// </summary>
        public Constraint Create(Constraint constraint)
        {
            return Create(constraint.ConstraintOid, 
                          constraint.IngredientOid,
                          constraint.LowerBound,
                      
                          constraint.UpperBound,
                          constraint.Value,
                          constraint.RelativeConstraintBaseLine);
        }

        public Constraint Create(Guid constraintOid,
                                 Guid ingredientOid,
                                 double? lowerBound,
                                 double? upperBound,
                                 double? value,
                                 RelativeConstraintBaseLine relativeConstraintBaseLine)
        {
            var newConstraint = this.Create();
            newConstraint.ConstraintOid = constraintOid;
            newConstraint.IngredientOid = ingredientOid;
            newConstraint.LowerBound = lowerBound;
            newConstraint.UpperBound = upperBound;
            newConstraint.Value = value;
            newConstraint.RelativeConstraintBaseLine = relativeConstraintBaseLine;
            return newConstraint;
        }

        /// <summary>
        /// Use this overload for a new constraint: its id comes from SequentialGuidCreator, and the
        /// other values pass through unchanged to the full overload.
        /// </summary>
        public Constraint Create(Guid ingredientOid,
                                 double? lowerBound,
                                 double? upperBound,
                                 double? value,
                                 RelativeConstraintBaseLine relativeConstraintBaseLine)
        {
            return Create(SequentialGuidCreator.NewGuid(), ingredientOid,
                          lowerBound, upperBound, value, relativeConstraintBaseLine);
        }  
    }
}
