using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="CalcDeltaEInputDto"/> and <see cref="CalcDeltaEInput"/>.
    /// </summary>
    internal static class CalcDeltaEInputConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="CalcDeltaEInputDto"/> to its <see cref="CalcDeltaEInput"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CalcDeltaEInput blittable, CalcDeltaEInputDto value, PinManager pinManager)
        {
            // light and both spectra are converted with the same pin manager, so all pins are
            // released together.
            blittable.light.SetFromDto(value.light, pinManager);
            blittable.spectrum_a.SetFromDto(value.spectrum_a, pinManager);
            blittable.spectrum_b.SetFromDto(value.spectrum_b, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="CalcDeltaEInputDto"/> to its <see cref="CalcDeltaEInput"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<CalcDeltaEInput> span, IList<CalcDeltaEInputDto>? dtoList, PinManager pinManager)
        {
            // Null input gives count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            // The array length fixes span.count, and the (uint) cast below cannot overflow because
            // array lengths are never negative.
            var array = new CalcDeltaEInput[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The data pointer is valid only while this pin is held.
            span.data = pinManager.PinArray(array);
        }

    }
}
