/*
 * Converts a native calibration sample error into its DTO by reading two UTF-8 string pointers,
 * one for the sample guid and one for the error message.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class CalibrationSamplePredictionErrorToDtoExtension
{
	public static CalibrationSamplePredictionErrorDto ToDto(
		this ref CalibrationSamplePredictionError blittableValue
	)
	{
		return new CalibrationSamplePredictionErrorDto(
			guid: blittableValue.guid == UIntPtr.Zero ? default : new System.Guid(Marshal.PtrToStringUTF8((nint)blittableValue.guid)),
			error_message: blittableValue.error_message != UIntPtr.Zero ? 
			Marshal.PtrToStringUTF8((nint)blittableValue.error_message) : string.Empty
		);
	}
}
