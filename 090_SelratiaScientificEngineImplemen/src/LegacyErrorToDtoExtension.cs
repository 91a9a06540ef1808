/*
 * Converts a native legacy error into its DTO, reading the message pointer as UTF-8 (String.Empty
 * if the pointer is zero) and passing the rc code through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class LegacyErrorToDtoExtension
	{
		public static LegacyErrorDto ToDto(this ref LegacyError blittableValue)
		{
			return new LegacyErrorDto(
				error_message: blittableValue.error_message == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.error_message),
				rc: blittableValue.rc);
		}
	}
