/*
 * Converts a native pigment config into its DTO: the guid and name pointers are read as UTF-8
 * text, the nested model and component type go through their own ToDto, and the numeric fields
 * pass through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PigmentConfigToDtoExtension
	{
		public static PigmentConfigDto ToDto(this ref PigmentConfig blittableValue)
		{
			// The two integer flags become booleans by comparison with zero, so any nonzero value,
			// such as 2, reads as true; a zero guid pointer gives Guid.Empty and a zero name
			// pointer gives String.Empty.
			return new PigmentConfigDto(
				guid: blittableValue.guid == UIntPtr.Zero ? Guid.Empty : new Guid(Marshal.PtrToStringUTF8((nint)blittableValue.guid)),
				name: blittableValue.name == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.name),
				model: blittableValue.model.ToDto(),
				format: blittableValue.format,
				component_type: blittableValue.component_type.ToDto(),
				calibration_titer: blittableValue.calibration_titer,
				use_concentration_correction: blittableValue.use_concentration_correction != 0,
				opaque_and_binder: blittableValue.opaque_and_binder != 0,
				refractive_index: blittableValue.refractive_index.ToDto((ref double x) => x));
		}
	}
