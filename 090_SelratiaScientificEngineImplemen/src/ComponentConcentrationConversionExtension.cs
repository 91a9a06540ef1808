using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ComponentConcentrationDto"/> and <see cref="ComponentConcentration"/>.
    /// </summary>
    internal static class ComponentConcentrationConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ComponentConcentrationDto"/> to its <see cref="ComponentConcentration"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this ComponentConcentration blittable, ComponentConcentrationDto value, PinManager pinManager)
        {
            // The index and the concentration are copied as they are, with no range check; a bad
            // index reaches native code unchanged.
            blittable.index = value.index;
            blittable.concentration = value.concentration;
        }

        /// <summary>
        /// Converts an <see cref="ComponentConcentrationDto"/> to its <see cref="ComponentConcentration"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<ComponentConcentration> span, IList<ComponentConcentrationDto>? dtoList, PinManager pinManager)
        {
            // Null input gives count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            // A list of length 0 also gives count 0, but the data pointer then comes from PinArray
            // rather than being zero.
            var array = new ComponentConcentration[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The native side reads the concentrations in place from the pinned array.
            span.data = pinManager.PinArray(array);
        }

    }
}
