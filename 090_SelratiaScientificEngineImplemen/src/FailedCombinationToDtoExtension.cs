/*
 * Converts a native failed-combination record into a DTO by reading its ingredient id pointers and
 * its error-message pointer as UTF-8 text.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class FailedCombinationToDtoExtension
	{
		/// <summary>
		/// The struct is taken by ref, so it is not copied; the method only reads its fields.
		/// </summary>
		public static FailedCombinationDto ToDto(this ref FailedCombination blittableValue)
		{
			// A zero id pointer becomes Guid.Empty and a zero message pointer becomes
			// String.Empty; any other id text must parse as a Guid, or the Guid constructor
			// throws.
			return new FailedCombinationDto(
				ingredient_ids: blittableValue.ingredient_ids.ToDto((ref nuint ptr) => ptr == UIntPtr.Zero ? Guid.Empty : new Guid(Marshal.PtrToStringUTF8((nint)ptr))).ToList(),
				error_message: blittableValue.error_message == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.error_message));
		}
	}
