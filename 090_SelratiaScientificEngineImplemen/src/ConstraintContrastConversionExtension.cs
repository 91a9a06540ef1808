using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ConstraintContrastDto"/> and <see cref="ConstraintContrast"/>.
    /// </summary>
    internal static class ConstraintContrastConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ConstraintContrastDto"/> to its <see cref="ConstraintContrast"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this ConstraintContrast blittable, ConstraintContrastDto value, PinManager pinManager)
        {
            // target and both bounds are copied as they are; nothing checks that lower_bound is no
            // greater than upper_bound.
            blittable.target = value.target;
            blittable.lower_bound = value.lower_bound;
            blittable.upper_bound = value.upper_bound;
        }

        /// <summary>
        /// Converts an <see cref="ConstraintContrastDto"/> to its <see cref="ConstraintContrast"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<ConstraintContrast> span, IList<ConstraintContrastDto>? dtoList, PinManager pinManager)
        {
            // A null list becomes an empty span with a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new ConstraintContrast[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The data pointer stays valid only while the manager keeps the array pinned.
            span.data = pinManager.PinArray(array);
        }

    }
}
