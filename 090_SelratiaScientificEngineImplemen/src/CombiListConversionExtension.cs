using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="CombiListDto"/> and <see cref="CombiList"/>.
    /// </summary>
    internal static class CombiListConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="CombiListDto"/> to its <see cref="CombiList"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CombiList blittable, CombiListDto value, PinManager pinManager)
        {
            // A null excluded_combinations list gives an empty span, not an error.
            blittable.excluded_combinations.SetFromDto(value.excluded_combinations, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="CombiListDto"/> to its <see cref="CombiList"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<CombiList> span, IList<CombiListDto>? dtoList, PinManager pinManager)
        {
            // A null list becomes count 0 with a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new CombiList[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The pinned array holds CombiList structs whose nested spans are pinned too.
            span.data = pinManager.PinArray(array);
        }

    }
}
