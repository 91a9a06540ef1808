/*
 * Turns a native failure error into its DTO by copying the UTF-8 message into a managed string.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class FailureErrorToDtoExtension
	{
		public static FailureErrorDto ToDto(this ref FailureError blittableValue)
		{
			// A zero pointer yields String.Empty instead of being read.
			return new FailureErrorDto(
				error_message: blittableValue.error_message == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.error_message));
		}
	}
