using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="CombinatoricsInputDto"/> and <see cref="CombinatoricsInput"/>.
    /// </summary>
    internal static class CombinatoricsInputConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="CombinatoricsInputDto"/> to its <see cref="CombinatoricsInput"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CombinatoricsInput blittable, CombinatoricsInputDto value, PinManager pinManager)
        {
            // Every sub-structure is pinned through one manager, so the whole input tree is
            // released together.
            blittable.config.SetFromDto(value.config, pinManager);
            blittable.target.SetFromDto(value.target, pinManager);
            blittable.target_ingredient_amount.SetFromDto(value.target_ingredient_amount, pinManager);
            blittable.ingredient_set.SetFromDto(value.ingredient_set, pinManager);
            // A null recipe_constraints list becomes an empty span rather than an error.
            blittable.recipe_constraints.SetFromDto(value.recipe_constraints, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="CombinatoricsInputDto"/> to its <see cref="CombinatoricsInput"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<CombinatoricsInput> span, IList<CombinatoricsInputDto>? dtoList, PinManager pinManager)
        {
            // A null list gives count 0 and a zero pointer.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new CombinatoricsInput[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // Outer array pinned after the nested conversions have finished.
            span.data = pinManager.PinArray(array);
        }

    }
}
