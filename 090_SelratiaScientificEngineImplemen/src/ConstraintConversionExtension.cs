using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ConstraintDto"/> and <see cref="Constraint"/>.
    /// </summary>
    internal static class ConstraintConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ConstraintDto"/> to its <see cref="Constraint"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this Constraint blittable, ConstraintDto value, PinManager pinManager)
        {
            // indices and target are each converted and pinned on their own.
            blittable.indices.SetFromDto(value.indices, pinManager);
            blittable.target.SetFromDto(value.target, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="ConstraintDto"/> to its <see cref="Constraint"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<Constraint> span, IList<ConstraintDto>? dtoList, PinManager pinManager)
        {
            // Null input gives count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new Constraint[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The array is pinned after every element is filled.
            span.data = pinManager.PinArray(array);
        }

    }
}
