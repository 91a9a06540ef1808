/*
 * Immutable SKU built from one classic design, holding its identity, description, lifecycle
 * status, custom properties, images and standards. Values are kept as passed. The converter gives
 * an empty Id, uses the design memo as Description, and passes standards that join the design's
 * own samples with those its artworks reference, without duplicates.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Tuples.BrandAndDesign;

namespace C15.Windows.Biz.BrandMigration
{
    public class ConvertedSku : IConvertedSku
    {
        public ConvertedSku(
            Guid oid,
            string name,
            string id,
            string description,
            BrandLifeCycleStatus status,
            IReadOnlyDictionary<string, string> properties,
            IReadOnlyCollection<IConvertedImage> images,
            IReadOnlyCollection<IConvertedStandard> standards
        )
        {
            Oid = oid;
            Name = name;
            Id = id;
            Description = description;
            Status = status;
            Properties = properties;
            Images = images;
            Standards = standards;
        }

        public Guid Oid { get; }
        public string Name { get; }
        public string Id { get; }
        public string Description { get; }
        public BrandLifeCycleStatus Status { get; }
        public IReadOnlyDictionary<string, string> Properties { get; }
        public IReadOnlyCollection<IConvertedImage> Images { get; }
        public IReadOnlyCollection<IConvertedStandard> Standards { get; }
    }
}
