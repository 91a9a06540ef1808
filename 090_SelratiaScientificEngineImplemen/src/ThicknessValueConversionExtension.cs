/*
 * Fills native ThicknessValue structs from their DTOs by copying the single value field, and turns
 * lists of them into pinned native spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class ThicknessValueConversionExtension
{
	public static void SetFromDto(
		this ref ThicknessValue blittable,
		ThicknessValueDto value,
		PinManager pinManager)
	{
		blittable.value = value.value;
	}

	public static void SetFromDto(
		this ref CApiSpan<ThicknessValue> span,
		IList<ThicknessValueDto>? dtoList,
		PinManager pinManager)
	{
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		// For a list of three DTOs, the array gets three elements, count becomes 3 and data holds
		// the result of pinning that array.
		var items = new ThicknessValue[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
