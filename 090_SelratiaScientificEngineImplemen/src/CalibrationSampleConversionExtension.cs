using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="CalibrationSampleDto"/> and <see cref="CalibrationSample"/>.
    /// </summary>
    internal static class CalibrationSampleConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="CalibrationSampleDto"/> to its <see cref="CalibrationSample"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CalibrationSample blittable, CalibrationSampleDto value, PinManager pinManager)
        {
            blittable.config.SetFromDto(value.config, pinManager);
            // The guid is handed to the pin manager, and the field holds whatever native-side
            // value it returns.
            blittable.guid = pinManager.Marshal(value.guid);
            // The cast to IList throws when pigments is non-null but not an IList; a null value
            // passes the cast and gives an empty span.
            blittable.pigments.SetFromDto((IList<ComponentConcentrationDto>)value.pigments, pinManager);
            blittable.substrate_index = value.substrate_index;
            // Booleans become 1 or 0 as unsigned integers for the native layout.
            blittable.used = value.used ? 1u : 0u;
            // number_of_measurements is copied as given and is not checked against the remission
            // data.
            blittable.number_of_measurements = value.number_of_measurements;
            blittable.remission_over_white.SetFromDto(value.remission_over_white, pinManager);
            blittable.remission_over_black.SetFromDto(value.remission_over_black, pinManager);
            // Same 1/0 encoding as used.
            blittable.is_transparent = value.is_transparent ? 1u : 0u;
        }

        /// <summary>
        /// Converts an <see cref="CalibrationSampleDto"/> to its <see cref="CalibrationSample"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<CalibrationSample> span, IList<CalibrationSampleDto>? dtoList, PinManager pinManager)
        {
            // Null input gives count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new CalibrationSample[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The pinned array must stay held until native code is done with it.
            span.data = pinManager.PinArray(array);
        }

    }
}
