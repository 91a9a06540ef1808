/*
 * Fills native VarnishedSubstrateCalibrationInput structs from their DTOs, converting the geometry
 * enum by a numeric cast and the measurement list into a native span, and turns lists of inputs
 * into pinned native spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class VarnishedSubstrateCalibrationInputConversionExtension
{
	public static void SetFromDto(
		this ref VarnishedSubstrateCalibrationInput blittable,
		VarnishedSubstrateCalibrationInputDto value,
		PinManager pinManager)
	{
		// As with Unit, the geometry value passes through short, so the managed and native enum
		// numbers must match.
		blittable.geometry = (Geometry)(short)value.geometry;
		// If the measurements object does not implement IList, the cast throws
		// InvalidCastException; a null value passes the cast and produces an empty span.
		blittable.measurements.SetFromDto((IList<VarnishedSubstrateMeasurementDto>)value.measurements, pinManager);
	}

	public static void SetFromDto(
		this ref CApiSpan<VarnishedSubstrateCalibrationInput> span,
		IList<VarnishedSubstrateCalibrationInputDto>? dtoList,
		PinManager pinManager)
	{
		if (dtoList == null)
		{
			span.count = 0;
			span.data = UIntPtr.Zero;
			return;
		}

		var items = new VarnishedSubstrateCalibrationInput[dtoList.Count()];
		for (var i = 0; i < items.Length; i++)
		{
			SetFromDto(ref items[i], dtoList[i], pinManager);
		}

		span.count = (uint)items.Length;
		span.data = pinManager.PinArray(items);
	}
}
