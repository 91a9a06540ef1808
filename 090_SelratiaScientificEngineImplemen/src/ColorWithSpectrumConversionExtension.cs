using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ColorWithSpectrumDto"/> and <see cref="ColorWithSpectrum"/>.
    /// </summary>
    internal static class ColorWithSpectrumConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ColorWithSpectrumDto"/> to its <see cref="ColorWithSpectrum"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this ColorWithSpectrum blittable, ColorWithSpectrumDto value, PinManager pinManager)
        {
            // The spectrum and the light are converted through their own extensions.
            blittable.spectrum.SetFromDto(value.spectrum, pinManager);
            blittable.light.SetFromDto(value.light, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="ColorWithSpectrumDto"/> to its <see cref="ColorWithSpectrum"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<ColorWithSpectrum> span, IList<ColorWithSpectrumDto>? dtoList, PinManager pinManager)
        {
            // Null input gives count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new ColorWithSpectrum[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The pointer is valid while the pin manager holds it.
            span.data = pinManager.PinArray(array);
        }

    }
}
