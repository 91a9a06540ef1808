using Selratia.ScientificEngine.Abstractions;
using Selratia.ScientificEngine.Implementations.LibraryImport.CApi;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

/// <summary>
/// Converts the four correction modes into a tagged union with the tag and the member written
/// together.
/// </summary>
internal static class CorrectionModeConversionExtension
{
    /// <summary>
    /// Sets the blittable from the specified Dto value.
    /// </summary>
    /// <param name="blittable">The blittable to be filled.</param>
    /// <param name="value">The Dto value to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the value type is unknown.</exception>
    public static void SetFromDto(this ref CorrectionMode blittable, CorrectionModeDto value, PinManager pinManager)
    {
        // The order of the type patterns does not matter here because each case is a distinct DTO
        // type.
        switch (value)
        {
            case AdditionWithTargetAmountDto variant:
                blittable.tag = CorrectionMode.CorrectionModeTags.AdditionWithTargetAmount;
                blittable.u.AdditionWithTargetAmount.SetFromDto(variant, pinManager);
                break;
            case MinimalAdditionDto variant:
                blittable.tag = CorrectionMode.CorrectionModeTags.MinimalAddition;
                blittable.u.MinimalAddition.SetFromDto(variant, pinManager);
                break;
            case FromScratchDto variant:
                blittable.tag = CorrectionMode.CorrectionModeTags.FromScratch;
                blittable.u.FromScratch.SetFromDto(variant, pinManager);
                break;
            case PredictionDto variant:
                blittable.tag = CorrectionMode.CorrectionModeTags.Prediction;
                blittable.u.Prediction.SetFromDto(variant, pinManager);
                break;
            // Null or an unhandled mode subtype throws, so a partly filled union is never handed
            // on with an unknown tag.
            default:
                throw new ArgumentOutOfRangeException(nameof(value), "Unknown variant subtype");
        }
    }

    /// <summary>
    /// Sets the span from the specified Dto list.
    /// </summary>
    /// <param name="span">The span to be filled.</param>
    /// <param name="dtoList">The Dto list to set.</param>
    /// <param name="pinManager">The pin manager for memory management.</param>
    public static void SetFromDto(this ref CApiSpan<CorrectionMode> span, IList<Selratia.ScientificEngine.Abstractions.CorrectionModeDto>? dtoList, PinManager pinManager)
    {
        if (dtoList == null)
        {
            span.count = 0;
            span.data = UIntPtr.Zero;
            return;
        }
        // The count comes from the list as it is at this moment; the loop index stays in step with
        // it only while the list is not changed.
        var list = new CorrectionMode[dtoList.Count()];
        for (var i = 0; i < list.Length; i++)
        {
            list[i].SetFromDto(dtoList[i], pinManager);
        }

        span.count = (UInt32)list.Length;
        span.data = pinManager.PinArray(list);
    }
}
