/*
 * Converts a native critical error into its DTO by reading the error message from a UTF-8 string
 * pointer; a null pointer gives an empty message.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class CriticalErrorToDtoExtension
{
	public static CriticalErrorDto ToDto(
		this ref CriticalError blittableValue
	)
	{
		return new CriticalErrorDto(
			error_message: blittableValue.error_message != UIntPtr.Zero ? 
			Marshal.PtrToStringUTF8((nint)blittableValue.error_message) : string.Empty
		);
	}
}
