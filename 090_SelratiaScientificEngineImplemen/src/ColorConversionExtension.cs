using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ColorDto"/> and <see cref="Color"/>.
    /// </summary>
    internal static class ColorConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ColorDto"/> to its <see cref="Color"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this Color blittable, ColorDto value, PinManager pinManager)
        {
            // coordinates and light are converted through their own extensions with the same pin
            // manager.
            blittable.coordinates.SetFromDto(value.coordinates, pinManager);
            blittable.light.SetFromDto(value.light, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="ColorDto"/> to its <see cref="Color"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<Color> span, IList<ColorDto>? dtoList, PinManager pinManager)
        {
            // A null list becomes an empty span with a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new Color[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The pinned address is valid only while the manager holds the pin.
            span.data = pinManager.PinArray(array);
        }

    }
}
