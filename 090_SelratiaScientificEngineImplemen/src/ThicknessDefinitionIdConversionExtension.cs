/*
 * Fills native ThicknessDefinitionId structs, which hold only an id, from their DTOs, and fills
 * native spans from lists of those DTOs using the same step for each element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class ThicknessDefinitionIdConversionExtension
{
	public static void SetFromDto(
		this ref ThicknessDefinitionId blittable,
		ThicknessDefinitionIdDto value,
		PinManager pinManager)
	{
		// The native field takes the value returned by pinManager.Marshal, not the managed id
		// itself.
		blittable.id = pinManager.Marshal(value.id);
	}

	public static void SetFromDto(
		this ref CApiSpan<ThicknessDefinitionId> span,
		IList<ThicknessDefinitionIdDto>? dtoList,
		PinManager pinManager)
	{
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		var items = new ThicknessDefinitionId[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
