using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="AbsoluteRangeDto"/> and <see cref="AbsoluteRange"/>.
    /// </summary>
    internal static class AbsoluteRangeConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="AbsoluteRangeDto"/> to its <see cref="AbsoluteRange"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this AbsoluteRange blittable, AbsoluteRangeDto value, PinManager pinManager)
        {
            // Scalar fields are copied as they are; nothing is pinned here, so the pinManager
            // argument goes unused.
            blittable.lower_bound = value.lower_bound;
            blittable.upper_bound = value.upper_bound;
        }

        /// <summary>
        /// Converts an <see cref="AbsoluteRangeDto"/> to its <see cref="AbsoluteRange"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<AbsoluteRange> span, IList<AbsoluteRangeDto>? dtoList, PinManager pinManager)
        {
            // A null list becomes an empty span with a zero pointer, so native code sees count 0
            // and never reads the data.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            // The array is filled first and only pinned afterwards, so the pinned block already
            // holds final values when its address is taken.
            var array = new AbsoluteRange[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The pin manager keeps the array fixed in memory; the address stays valid only as
            // long as that pin is held.
            span.data = pinManager.PinArray(array);
        }

    }
}
