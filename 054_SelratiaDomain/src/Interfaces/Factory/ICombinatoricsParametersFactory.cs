/*
 * Declares how CombinatoricsParameters are built: empty, from an existing instance, from an
 * existing instance plus a ColorantSet, or from a ColorantSet with a read-only list of
 * Ingredient_UserGroup_Price visibilities.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICombinatoricsParametersFactory : IEntityFactoryBase<CombinatoricsParameters>
    {
        CombinatoricsParameters CreateEmpty();
        CombinatoricsParameters Create(Selratia.Domain.DbEntities.ColorantSetAggregate.ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> visibilities);
        CombinatoricsParameters Create(CombinatoricsParameters combinatoricsParameters);
        CombinatoricsParameters Create(CombinatoricsParameters combinatoricsParameters,ColorantSet colorantSet);
    }
}
