/*
 * Declares how Constraint entities of the combinatorics-parameters blob are built: from an
 * existing Constraint, or from an ingredient Guid, optional lower and upper bounds and value, and
 * a RelativeConstraintBaseLine.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICombiParamConstraintFactory : IEntityFactoryBase<Constraint>
    {
        Constraint Create(Constraint attachedIngredient);
        Constraint Create(Guid constraintOid,
            Guid ingredientOid,
            double? lowerBound,
            double? upperBound,
            double? value,
            RelativeConstraintBaseLine relativeConstraintBaseLine);
        /// <summary>
        /// Same as the overload above without constraintOid, so the caller supplies no Guid for the
        /// constraint itself.
        /// </summary>
        Constraint Create(Guid ingredientOid,
            double? lowerBound,
            double? upperBound,
            double? value,
            RelativeConstraintBaseLine relativeConstraintBaseLine);
    }
}
