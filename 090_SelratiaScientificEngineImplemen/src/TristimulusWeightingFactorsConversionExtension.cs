/*
 * Fills native TristimulusWeightingFactors from their DTO, with one weight list and one white
 * point value for each of X, Y and Z, and turns lists of them into native spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class TristimulusWeightingFactorsConversionExtension
{
	public static void SetFromDto(
		this ref TristimulusWeightingFactors blittable,
		TristimulusWeightingFactorsDto value,
		PinManager pinManager)
	{

		// Each weight list is filled as its own nested span through the shared PinManager, while
		// the matching white point is a plain number copied as is.
		blittable.weightsX.SetFromDto(value.weightsX, pinManager);
		blittable.whitePointX = value.whitePointX;

		blittable.weightsY.SetFromDto(value.weightsY, pinManager);
		blittable.whitePointY = value.whitePointY;

		blittable.weightsZ.SetFromDto(value.weightsZ, pinManager);
		blittable.whitePointZ = value.whitePointZ;
	}

	public static void SetFromDto(
		this ref CApiSpan<TristimulusWeightingFactors> span,
		IList<TristimulusWeightingFactorsDto>? dtoList,
		PinManager pinManager)
	{
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		// An empty list gives count 0 but still goes through PinArray, unlike a null list, which
		// skips pinning.
		var items = new TristimulusWeightingFactors[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
