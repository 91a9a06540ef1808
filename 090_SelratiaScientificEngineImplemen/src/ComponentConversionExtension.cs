using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ComponentDto"/> and <see cref="Component"/>.
    /// </summary>
    internal static class ComponentConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ComponentDto"/> to its <see cref="Component"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this Component blittable, ComponentDto value, PinManager pinManager)
        {
            // config and optical_data are converted with the shared pin manager.
            blittable.config.SetFromDto(value.config, pinManager);
            blittable.optical_data.SetFromDto(value.optical_data, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="ComponentDto"/> to its <see cref="Component"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<Component> span, IList<ComponentDto>? dtoList, PinManager pinManager)
        {
            // A null list becomes an empty span.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new Component[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The pointer is valid only while the pin is held.
            span.data = pinManager.PinArray(array);
        }

    }
}
