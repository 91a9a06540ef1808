/*
 * Fills native Target structs from TargetDto objects before they are passed to native code. A
 * single target is filled one nested field at a time, and a list becomes a pinned array described
 * by a count and a data pointer. The same PinManager is passed to every nested call, so all nested
 * allocations go through one manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class TargetConversionExtension
{
	public static void SetFromDto(
		this ref Target blittable,
		TargetDto value,
		PinManager pinManager)
	{

		blittable.sample_config.SetFromDto(value.sample_config, pinManager);
		blittable.color.SetFromDto(value.color, pinManager);
		blittable.contrast.SetFromDto(value.contrast, pinManager);
		blittable.substrate.SetFromDto(value.substrate, pinManager);
	}

	public static void SetFromDto(
		this ref CApiSpan<Target> span,
		IList<TargetDto>? dtoList,
		PinManager pinManager)
	{
		// A null list becomes an empty span with a null data pointer instead of raising an error.
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		// Count() on an IList reads its Count property, so the list is not enumerated; elements
		// are then read by index.
		var items = new Target[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
