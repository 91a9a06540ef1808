/*
 * Converts a native calibration-sample fit into its DTO: the sample id pointer is parsed as a
 * Guid, and each spectral fit is converted by its own ToDto and collected into a list.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkCalibrationSampleFitToDtoExtension
	{
		public static InkCalibrationSampleFitDto ToDto(this ref InkCalibrationSampleFit blittableValue)
		{
			// A zero id pointer gives Guid.Empty; text that is not a Guid makes the constructor
			// throw.
			return new InkCalibrationSampleFitDto(
				calibration_sample_id: blittableValue.calibration_sample_id == UIntPtr.Zero ? Guid.Empty : new Guid(Marshal.PtrToStringUTF8((nint)blittableValue.calibration_sample_id)),
				measurement_fits: blittableValue.measurement_fits.ToDto((ref SpectralFit x) => x.ToDto()).ToList());
		}
	}
