using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ColorWithMetamerismsDto"/> and <see cref="ColorWithMetamerisms"/>.
    /// </summary>
    internal static class ColorWithMetamerismsConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ColorWithMetamerismsDto"/> to its <see cref="ColorWithMetamerisms"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this ColorWithMetamerisms blittable, ColorWithMetamerismsDto value, PinManager pinManager)
        {
            // The main color is converted in place in the struct.
            blittable.color.SetFromDto(value.color, pinManager);
            // The cast throws when additional_colors is non-null but not an IList; a null value
            // gives an empty span.
            blittable.additional_colors.SetFromDto((IList<ColorDto>)value.additional_colors, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="ColorWithMetamerismsDto"/> to its <see cref="ColorWithMetamerisms"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<ColorWithMetamerisms> span, IList<ColorWithMetamerismsDto>? dtoList, PinManager pinManager)
        {
            // A null list becomes an empty span.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new ColorWithMetamerisms[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The outer array is pinned only after every element and its nested lists are
            // converted.
            span.data = pinManager.PinArray(array);
        }

    }
}
