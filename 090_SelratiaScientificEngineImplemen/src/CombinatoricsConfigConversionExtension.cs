using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="CombinatoricsConfigDto"/> and <see cref="CombinatoricsConfig"/>.
    /// </summary>
    internal static class CombinatoricsConfigConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="CombinatoricsConfigDto"/> to its <see cref="CombinatoricsConfig"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CombinatoricsConfig blittable, CombinatoricsConfigDto value, PinManager pinManager)
        {
            // The exclude and mandatory lists and the three pots are each converted on their own
            // with the same pin manager.
            blittable.exclude_list.SetFromDto(value.exclude_list, pinManager);
            blittable.mandatory_list.SetFromDto(value.mandatory_list, pinManager);
            // pot1, pot2 and pot3 are converted in the same way, each with its own nested pins.
            blittable.pot1.SetFromDto(value.pot1, pinManager);
            blittable.pot2.SetFromDto(value.pot2, pinManager);
            blittable.pot3.SetFromDto(value.pot3, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="CombinatoricsConfigDto"/> to its <see cref="CombinatoricsConfig"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<CombinatoricsConfig> span, IList<CombinatoricsConfigDto>? dtoList, PinManager pinManager)
        {
            // Null input gives an empty span.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new CombinatoricsConfig[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // All nested pins must stay alive together with this array.
            span.data = pinManager.PinArray(array);
        }

    }
}
