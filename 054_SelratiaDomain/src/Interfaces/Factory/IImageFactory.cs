/*
 * Declares a factory whose one method builds an Image without arguments.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IImageFactory : IEntityFactoryBase<Image>
    {
        Image CreateImage();
    }
}
