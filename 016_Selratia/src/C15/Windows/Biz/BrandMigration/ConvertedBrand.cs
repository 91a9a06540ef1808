/*
 * Holds a converted brand as read-only values set once in the constructor. The converter fills it
 * from the loaded classic brand: the memo becomes Description, and it adds the folder OID, the
 * property dictionary and the SKUs built from the brand's designs.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Tuples.BrandAndDesign;

namespace C15.Windows.Biz.BrandMigration
{
    public class ConvertedBrand : IConvertedBrand
    {
        public ConvertedBrand(
            Guid oid,
            string name,
            string id,
            string description,
            BrandLifeCycleStatus status,
            Guid folderOid,
            IReadOnlyDictionary<string, string> properties,
            IReadOnlyCollection<IConvertedSku> skus
        )
        {
            Oid = oid;
            Name = name;
            Id = id;
            Description = description;
            Status = status;
            FolderOid = folderOid;
            Properties = properties;
            Skus = skus;
        }

        public Guid Oid { get; }
        public string Name { get; }
        public string Id { get; }
        public string Description { get; }
        public BrandLifeCycleStatus Status { get; }
        public Guid FolderOid { get; }
        public IReadOnlyDictionary<string, string> Properties { get; }
        public IReadOnlyCollection<IConvertedSku> Skus { get; }
    }
}
