/*
 * Fills native VarnishedSubstrateMeasurement structs from their DTOs by handing the config and
 * remission data to their own SetFromDto conversions. Lists of measurements become pinned native
 * spans, which the calibration input converter uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class VarnishedSubstrateMeasurementConversionExtension
{
	public static void SetFromDto(
		this ref VarnishedSubstrateMeasurement blittable,
		VarnishedSubstrateMeasurementDto value,
		PinManager pinManager)
	{

		blittable.config.SetFromDto(value.config, pinManager);
		blittable.remission.SetFromDto(value.remission, pinManager);
	}

	public static void SetFromDto(
		this ref CApiSpan<VarnishedSubstrateMeasurement> span,
		IList<VarnishedSubstrateMeasurementDto>? dtoList,
		PinManager pinManager)
	{
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		var items = new VarnishedSubstrateMeasurement[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			// Each element is filled in place through a ref into the array, so the filled values
			// are in the very array that is pinned afterwards.
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
