/*
 * Fills native ThicknessDefinition structs from their DTOs, and lists of them into native spans,
 * converting the id through the PinManager and copying the thickness number directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class ThicknessDefinitionConversionExtension
{
	public static void SetFromDto(
		this ref ThicknessDefinition blittable,
		ThicknessDefinitionDto value,
		PinManager pinManager)
	{
		// The native field stores the value returned by pinManager.Marshal, not the managed id
		// itself.
		blittable.id = pinManager.Marshal(value.id);
		blittable.thickness = value.thickness;
	}

	public static void SetFromDto(
		this ref CApiSpan<ThicknessDefinition> span,
		IList<ThicknessDefinitionDto>? dtoList,
		PinManager pinManager)
	{
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		var items = new ThicknessDefinition[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
