/*
 * Converts a native predicted component concentration into its DTO by parsing the guid pointer's
 * UTF-8 text as a Guid and passing the concentration value through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PredictedComponentConcentrationToDtoExtension
	{
		public static PredictedComponentConcentrationDto ToDto(this ref PredictedComponentConcentration blittableValue)
		{
			// A zero guid pointer gives Guid.Empty; any other text must parse as a Guid, or the
			// constructor throws.
			return new PredictedComponentConcentrationDto(
				guid: blittableValue.guid == UIntPtr.Zero ? Guid.Empty : new Guid(Marshal.PtrToStringUTF8((nint)blittableValue.guid)),
				concentration: blittableValue.concentration);
		}
	}
