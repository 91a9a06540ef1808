using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="BasicPigmentDto"/> and <see cref="BasicPigment"/>.
    /// </summary>
    internal static class BasicPigmentConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="BasicPigmentDto"/> to its <see cref="BasicPigment"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this BasicPigment blittable, BasicPigmentDto value, PinManager pinManager)
        {
            // config and optical_data are converted through their own extensions, which may pin
            // nested arrays using the same manager.
            blittable.config.SetFromDto(value.config, pinManager);
            blittable.optical_data.SetFromDto(value.optical_data, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="BasicPigmentDto"/> to its <see cref="BasicPigment"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<BasicPigment> span, IList<BasicPigmentDto>? dtoList, PinManager pinManager)
        {
            // Null input becomes an empty span with a zero data pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new BasicPigment[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The pinned array must outlive the native call, so the pin manager has to stay alive
            // until that call returns.
            span.data = pinManager.PinArray(array);
        }

    }
}
