/*
 * Groups a shade alias with its shade and shade property type in one object, filled only through
 * the constructor.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories
{
    public class ShadeAliasWithShade
    {
        public ShadeAliasWithShade(ShadeAlias alias, Shade shade, ShadePropertyType shadePropertyType)
        {
            Alias = alias;
            Shade = shade;
            ShadePropertyType = shadePropertyType;
        }

        /// <summary>
        /// The properties are get-only, so each value stays fixed after construction.
        /// </summary>
        public ShadeAlias Alias { get; }
        public Shade Shade { get; }
        public ShadePropertyType ShadePropertyType { get; }
    }
}
