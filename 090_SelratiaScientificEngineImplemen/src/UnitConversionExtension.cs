/*
 * Converts the managed Unit enum to the native Unit enum by casting through short, both for single
 * values and for lists that become pinned native spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class UnitConversionExtension
{
	public static void SetFromDto(
		this ref Unit blittable,
		Selratia.ScientificEngine.Abstractions.Unit value,
		PinManager pinManager)
	{
		// The cast through short keeps the number, so both enums need matching numbering; for
		// example, managed value 2 becomes native value 2.
		blittable = (Unit)(short)value;
	}

	public static void SetFromDto(
		this ref CApiSpan<Unit> span,
		IList<Selratia.ScientificEngine.Abstractions.Unit>? dtoList,
		PinManager pinManager)
	{
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		var items = new Unit[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			// The list path repeats the cast inline instead of calling the single-value overload.
			items[i] = (Unit)(short)dtoList[i];
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
