using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;
using ComponentTypeDto = Selratia.ScientificEngine.Abstractions.ComponentType;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="ComponentTypeDto"/> and <see cref="ComponentType"/>.
    /// </summary>
    internal static class ComponentTypeConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="ComponentTypeDto"/> to its <see cref="ComponentType"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this ComponentType blittable, ComponentTypeDto value, PinManager pinManager)
        {
            // The enum is cast by its numeric value; both enum types must keep the same numbers.
            blittable = (ComponentType)value;
        }

        /// <summary>
        /// Converts an <see cref="ComponentTypeDto"/> to its <see cref="ComponentType"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<ComponentType> span, IList<ComponentTypeDto>? dtoList, PinManager pinManager)
        {
            // Null input gives count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new ComponentType[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                // Elements are cast directly instead of going through the single-value overload.
                array[i] = (ComponentType)dtoList[i];
            }
            span.count = (uint)array.Length;
            // The enum array is pinned for native reads.
            span.data = pinManager.PinArray(array);
        }

    }
}
