/*
 * Converts a native input-validation error into its DTO by copying the UTF-8 message into a
 * managed string, or String.Empty when the pointer is zero.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InputValidationErrorToDtoExtension
	{
		public static InputValidationErrorDto ToDto(this ref InputValidationError blittableValue)
		{
			return new InputValidationErrorDto(
				error_message: blittableValue.error_message == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.error_message));
		}
	}
