/*
 * Exposes a single readable and writable setting, the background color.
 */
using System.Drawing;

namespace Selratia.Mosaic.Base
{
    public interface IPublicSettings
    {
        Color BackgroundColor { get; set; }
    }
}
