using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="BatchInputDto"/> and <see cref="BatchInput"/>.
    /// </summary>
    internal static class BatchInputConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="BatchInputDto"/> to its <see cref="BatchInput"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this BatchInput blittable, BatchInputDto value, PinManager pinManager)
        {
            // Each nested list is pinned separately, and the struct stores only the pointer and
            // count of each one.
            blittable.formulation.SetFromDto(value.formulation, pinManager);
            blittable.concentration.SetFromDto(value.concentration, pinManager);
            // number_of_pigments is copied as given; nothing here checks it against the length of
            // pig.
            blittable.number_of_pigments = value.number_of_pigments;
            blittable.pig.SetFromDto(value.pig, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="BatchInputDto"/> to its <see cref="BatchInput"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<BatchInput> span, IList<BatchInputDto>? dtoList, PinManager pinManager)
        {
            // A null list gives count 0 and a zero pointer, not an exception.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new BatchInput[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // Outer array pinned after its elements, so nested pins already exist.
            span.data = pinManager.PinArray(array);
        }

    }
}
