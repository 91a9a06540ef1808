/*
 * Converts a native calibration sample fit into its DTO, reading the guid from a UTF-8 string
 * pointer and converting both remission records through their own ToDto extensions.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class CalibrationSampleFitToDtoExtension
{
	public static CalibrationSampleFitDto ToDto(
		this ref CalibrationSampleFit blittableValue
	)
	{
		return new CalibrationSampleFitDto(
			guid: blittableValue.guid == UIntPtr.Zero ? default : new System.Guid(Marshal.PtrToStringUTF8((nint)blittableValue.guid)),
			number_of_measurements: blittableValue.number_of_measurements,
			remission_over_white: blittableValue.remission_over_white.ToDto(),
			remission_over_black: blittableValue.remission_over_black.ToDto(),
			contrast: blittableValue.contrast,
			contrast_fit: blittableValue.contrast_fit
		);
	}
}
