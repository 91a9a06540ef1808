using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="CalibratedInkSubstratesDto"/> and <see cref="CalibratedInkSubstrates"/>.
    /// </summary>
    internal static class CalibratedInkSubstratesConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="CalibratedInkSubstratesDto"/> to its <see cref="CalibratedInkSubstrates"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CalibratedInkSubstrates blittable, CalibratedInkSubstratesDto value, PinManager pinManager)
        {
            // for_contrast is optional; when the DTO has none, the field keeps whatever value it
            // already had.
            blittable.for_color.SetFromDto(value.for_color, pinManager);
            if (value.for_contrast != null)
            {
                // A one-element array gives the optional value a stable pinned address for native
                // code to follow.
                InkSubstrateCalibration[] pinnedForContrast = new InkSubstrateCalibration[1];
                pinnedForContrast[0].SetFromDto(value.for_contrast, pinManager);
                // The field stores a raw pointer to the pinned single element, not a span.
                blittable.for_contrast = pinManager.PinArray(pinnedForContrast);

            }
            // The enum is copied by its numeric value.
            blittable.geometry = (Geometry)value.geometry;
        }

        /// <summary>
        /// Converts an <see cref="CalibratedInkSubstratesDto"/> to its <see cref="CalibratedInkSubstrates"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<CalibratedInkSubstrates> span, IList<CalibratedInkSubstratesDto>? dtoList, PinManager pinManager)
        {
            // A null list becomes an empty span.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new CalibratedInkSubstrates[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // All nested pins are made before the outer array is pinned.
            span.data = pinManager.PinArray(array);
        }

    }
}
