/*
 * Builds Brand entities through the shared entity base, so each brand starts with a new Oid and
 * the Added tracking state; the detailed overload then fills in its fields and audit stamps.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class BrandFactory : EntityFactoryBase<Brand>, IBrandFactory
    {
        #region IFactories

        public Brand Create(Guid folderOid, string name, string memo, string creator, string id)
        {
            var brand = Create();
            brand.FolderOid = folderOid;
            brand.Name = name;
            brand.Memo = memo;
            brand.Id = id;
            brand.Creator = creator;
            // The modifier of a new brand is always its creator.
            brand.Modifier = brand.Creator;
            // One UtcNow reading feeds both dates, so a new brand's creation and modification
            // times are identical.
            var now = DateTime.UtcNow;
            brand.CreationDate = now;
            brand.ModificationDate = now;
            return brand;
        }

        public Brand CreateBrand()
        {
            return Create();
        }

        #endregion IFactories

    }
}
