/*
 * Converts a native internal error into its DTO by reading the message pointer as UTF-8, with a
 * zero pointer giving String.Empty.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InternalErrorToDtoExtension
	{
		public static InternalErrorDto ToDto(this ref InternalError blittableValue)
		{
			return new InternalErrorDto(
				error_message: blittableValue.error_message == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.error_message));
		}
	}
