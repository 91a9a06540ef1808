/*
 * Declares a factory whose one method builds an ImageRelation without arguments.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IImageRelationFactory : IEntityFactoryBase<ImageRelation>
    {
        ImageRelation CreateImageRelation();
    }
}
