using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport;

namespace Selratia.ScientificEngine.Implementations.LibraryImport
{
    /// <summary>
    /// Provides conversion methods between <see cref="AdditionWithTargetAmountDto"/> and <see cref="AdditionWithTargetAmount"/>.
    /// </summary>
    internal static class AdditionWithTargetAmountConversionExtension
    {
        /// <summary>
        /// Converts an <see cref="AdditionWithTargetAmountDto"/> to its <see cref="AdditionWithTargetAmount"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this AdditionWithTargetAmount blittable, AdditionWithTargetAmountDto value, PinManager pinManager)
        {
            // The target amounts and the current amounts each get their own pinned span.
            blittable.target_ingredient_amount.SetFromDto(value.target_ingredient_amount, pinManager);
            // current_ingredient_amounts is read through the CorrectionModeDto view of the value;
            // that cast fails at run time if the value is not a CorrectionModeDto.
            blittable.current_ingredient_amounts.SetFromDto(((CorrectionModeDto)value).current_ingredient_amounts, pinManager);
        }

        /// <summary>
        /// Converts an <see cref="AdditionWithTargetAmountDto"/> to its <see cref="AdditionWithTargetAmount"/> representation.
        /// Pinning is applied if necessary.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pinManager"></param>
        public static void SetFromDto(ref this CApiSpan<AdditionWithTargetAmount> span, IList<AdditionWithTargetAmountDto>? dtoList, PinManager pinManager)
        {
            // A null list gives an empty span whose data pointer is zero.
            if (dtoList is null)
            {
                span.count = 0;
                span.data = UIntPtr.Zero;
                return;
            }
            var array = new AdditionWithTargetAmount[dtoList.Count()];

            for (int i = 0; i < array.Length; i++)
            {
                SetFromDto(ref array[i], dtoList[i], pinManager);
            }
            span.count = (uint)array.Length;
            // The span is valid only while the pin manager still holds this array.
            span.data = pinManager.PinArray(array);
        }

    }
}
