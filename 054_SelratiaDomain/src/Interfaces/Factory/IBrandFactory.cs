/*
 * Creates brands, either from a folder key, name, memo, creator and id, or without any arguments.
 */
using Selratia.Domain.DbEntities.BrandAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IBrandFactory : IEntityFactoryBase<Brand>
{
    Brand Create(
        Guid folderOid,
        string name,
        string memo,
        string creator,
        string id);

    Brand CreateBrand();
}
