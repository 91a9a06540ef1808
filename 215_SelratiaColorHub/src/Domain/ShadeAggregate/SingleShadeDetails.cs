/*
 * Pairs one shade, already in its RGB transfer form, with a Collection; both are stored as given.
 */
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Domain.ShadeAggregate
{
    public class SingleShadeDetails
    {
        public SingleShadeDetails( ShadeRgbDto  shade, Collection collection   )
        {
            Shade = shade;
            Collection = collection;
        }

        public ShadeRgbDto Shade { get; }

        public Collection Collection { get; }
    }
}
