using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="AbsoluteValueDto"/> and <see cref="AbsoluteValue"/>.
    /// </summary>
    internal static class AbsoluteValueConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="AbsoluteValueDto"/> to its <see cref="AbsoluteValue"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this AbsoluteValue blittable, AbsoluteValueDto value, PinManager pinManager)
        {
            // Plain value copy; no pinning is needed for this struct.
            blittable.value = value.value;
        }

        /// <summary>
        /// Converts an <see cref="AbsoluteValueDto"/> to its <see cref="AbsoluteValue"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<AbsoluteValue> span, IList<AbsoluteValueDto>? dtoList, PinManager pinManager)
        {
            // A null list maps to an empty span with a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            // Count() on an IList uses its Count property, so the list is not walked an extra
            // time.
            var array = new AbsoluteValue[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The native side gets the address of the pinned managed array, not a copy of it.
            span.data = pinManager.PinArray(array);
        }

    }
}
