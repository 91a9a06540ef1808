using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ColorWithColorInconsistencyDto"/> and <see cref="ColorWithColorInconsistency"/>.
    /// </summary>
    internal static class ColorWithColorInconsistencyConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ColorWithColorInconsistencyDto"/> to its <see cref="ColorWithColorInconsistency"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this ColorWithColorInconsistency blittable, ColorWithColorInconsistencyDto value, PinManager pinManager)
        {
            // The primary color converts first; order does not matter here because each field is
            // independent.
            blittable.color.SetFromDto(value.color, pinManager);
            // The cast throws when additional_lights is non-null but not an IList; a null value
            // gives an empty span.
            blittable.additional_lights.SetFromDto((IList<LightDto>)value.additional_lights, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="ColorWithColorInconsistencyDto"/> to its <see cref="ColorWithColorInconsistency"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<ColorWithColorInconsistency> span, IList<ColorWithColorInconsistencyDto>? dtoList, PinManager pinManager)
        {
            // Null input gives count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new ColorWithColorInconsistency[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // Nested spans inside each element must stay pinned just as long as this array.
            span.data = pinManager.PinArray(array);
        }

    }
}
