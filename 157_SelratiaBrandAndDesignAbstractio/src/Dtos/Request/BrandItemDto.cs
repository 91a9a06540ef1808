/*
 * Describes one brand item with its custom properties, colour shades and images, filled through
 * the constructor.
 */
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request
{
    public class BrandItemDto
    {
        public BrandItemDto(Guid sourceId, 
                            string name, 
                            string sku, 
                            string description,
                            List<CustomPropertyDto> customProperties, 
                            List<BrandItemShadeDto> shades,
                            List<BrandItemImageDto > images)
        {
            // SourceId has no setter, so this constructor is the only place it is set; the list
            // properties are init-only and keep the caller's list instances.
            SourceId = sourceId;
            Name = name;
            Sku = sku;
            Description = description;
            CustomProperties = customProperties;
            Shades = shades;
            Images = images;
        }

        public Guid SourceId { get; }
        /// <summary>
        /// Name, Sku and Description stay settable after construction, unlike SourceId and the
        /// lists.
        /// </summary>
        public string Name { get; set; }
        public string Sku { get; set; }
        public string Description { get; set; }
        public List<CustomPropertyDto> CustomProperties { get; init; }
        public List<BrandItemShadeDto> Shades { get; init; }
        public List<BrandItemImageDto> Images { get; init; }
    }
}
