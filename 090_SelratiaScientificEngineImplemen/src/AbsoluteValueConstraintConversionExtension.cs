using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="AbsoluteValueConstraintDto"/> and <see cref="AbsoluteValueConstraint"/>.
    /// </summary>
    internal static class AbsoluteValueConstraintConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="AbsoluteValueConstraintDto"/> to its <see cref="AbsoluteValueConstraint"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this AbsoluteValueConstraint blittable, AbsoluteValueConstraintDto value, PinManager pinManager)
        {
            // Nested lists are pinned through the same manager, so they share the lifetime of the
            // outer array that holds this struct.
            blittable.indices.SetFromDto(value.indices, pinManager);
            blittable.absolute_value.SetFromDto(value.absolute_value, pinManager);
            // The cast copies the enum by its numeric value, so both enum types must keep matching
            // member values.
            blittable.constraintDomain = (ConstraintDomain)value.constraintDomain;
        }

        /// <summary>
        /// Converts an <see cref="AbsoluteValueConstraintDto"/> to its <see cref="AbsoluteValueConstraint"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<AbsoluteValueConstraint> span, IList<AbsoluteValueConstraintDto>? dtoList, PinManager pinManager)
        {
            // Null input gives count 0 and a zero pointer rather than an error, so an absent list
            // and an empty one look the same on the native side.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new AbsoluteValueConstraint[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // Every element is already converted before this point, so any nested pins exist
            // before the outer array is pinned.
            span.data = pinManager.PinArray(array);
        }

    }
}
