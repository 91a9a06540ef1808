/*
 * Pairs a list of edited shades with a list of deleted shades, each entry a ShadeRgbDto. Both
 * lists are set once in the constructor and have no setters.
 */
using Selratia.ColorHub.Dtos;
using System.Collections.Generic;

namespace Selratia.ColorHub.DomainEx
{
    public class UpdatedShades
    {
        public UpdatedShades(IList<ShadeRgbDto> edited, IList<ShadeRgbDto> deleted)
        {
            Edited = edited;
            Deleted = deleted;
        }
        public IList<ShadeRgbDto> Edited { get; }
        public IList<ShadeRgbDto> Deleted { get; }
    }
}
