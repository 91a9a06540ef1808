/*
 * Fills native TargetSample structs from TargetSampleDto objects, and lists of them into native
 * spans. Plain numbers are copied directly, booleans become unsigned 0 or 1 flags, and each nested
 * structure or list is filled by its own SetFromDto using the shared PinManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class TargetSampleConversionExtension
{
	public static void SetFromDto(
		this ref TargetSample blittable,
		TargetSampleDto value,
		PinManager pinManager)
	{
		blittable.measurements = value.measurements;
		// The native struct holds booleans as uint, so true maps to 1u and false to 0u;
		// is_transmission and the contrast optimization flag below follow the same rule.
		blittable.has_gloss = value.has_gloss ? 1u : 0u;
		blittable.config.SetFromDto(value.config, pinManager);
		blittable.coord_w_offset.SetFromDto(value.coord_w_offset, pinManager);
		blittable.substrate_index = value.substrate_index;
		blittable.contrast = value.contrast;
		blittable.rw.SetFromDto(value.rw, pinManager);
		blittable.rb.SetFromDto(value.rb, pinManager);
		blittable.formulation.SetFromDto(value.formulation, pinManager);
		blittable.pigs = value.pigs;
		blittable.pig.SetFromDto(value.pig, pinManager);
		blittable.conc.SetFromDto(value.conc, pinManager);
		blittable.is_transmission = value.is_transmission ? 1u : 0u;
		blittable.is_contrast_optimization_disabled = value.is_contrast_optimization_disabled ? 1u : 0u;
	}

	public static void SetFromDto(
		this ref CApiSpan<TargetSample> span,
		IList<TargetSampleDto>? dtoList,
		PinManager pinManager)
	{
		// A null list gives count 0 and a null pointer, the same as every other span converter
		// here.
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		var items = new TargetSample[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
