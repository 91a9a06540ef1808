using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;
using BoundsProfileKindDto = Selratia.ScientificEngine.Abstractions.BoundsProfileKind;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="BoundsProfileKindDto"/> and <see cref="BoundsProfileKind"/>.
    /// </summary>
    internal static class BoundsProfileKindConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="BoundsProfileKindDto"/> to its <see cref="BoundsProfileKind"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this BoundsProfileKind blittable, BoundsProfileKindDto value, PinManager pinManager)
        {
            // Both enums must share numeric values; an undefined value passes through unchanged.
            blittable = (BoundsProfileKind)value;
        }

        /// <summary>
        /// Converts an <see cref="BoundsProfileKindDto"/> to its <see cref="BoundsProfileKind"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<BoundsProfileKind> span, IList<BoundsProfileKindDto>? dtoList, PinManager pinManager)
        {
            // A null list becomes an empty span with a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new BoundsProfileKind[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                // Enum elements are cast directly and need no pinning of their own.
                array[i] = (BoundsProfileKind)dtoList[i];
            }
            span.count = (uint)array.Length;
            // The array is pinned so native code can read the enum values in place.
            span.data = pinManager.PinArray(array);
        }

    }
}
