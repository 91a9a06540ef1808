using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="AnyContrastDto"/> and <see cref="AnyContrast"/>.
    /// </summary>
    internal static class AnyContrastConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="AnyContrastDto"/> to its <see cref="AnyContrast"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this AnyContrast blittable, AnyContrastDto value, PinManager pinManager)
        {
        }

        /// <summary>
        /// Converts an <see cref="AnyContrastDto"/> to its <see cref="AnyContrast"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<AnyContrast> span, IList<AnyContrastDto>? dtoList, PinManager pinManager)
        {
            // A null list maps to count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            // AnyContrast elements carry no data copied from the DTO; only the element count
            // reaches native code.
            var array = new AnyContrast[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                // The per-element conversion copies nothing, so each element stays
                // default-initialized.
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // Even a list of empty structs is pinned, so native code receives a real address along
            // with the count.
            span.data = pinManager.PinArray(array);
        }

    }
}
