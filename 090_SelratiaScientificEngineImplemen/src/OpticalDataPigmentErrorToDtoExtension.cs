/*
 * Converts a native pigment error into its DTO by copying its guid, name and error message as
 * UTF-8 strings.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class OpticalDataPigmentErrorToDtoExtension
	{
		public static OpticalDataPigmentErrorDto ToDto(this ref OpticalDataPigmentError blittableValue)
		{
			// Unlike the other converters here, the guid stays as raw text and is not parsed, so
			// content that is not a valid Guid does not throw; each zero pointer becomes
			// String.Empty.
			return new OpticalDataPigmentErrorDto(
				guid: blittableValue.guid == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.guid),
				name: blittableValue.name == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.name),
				error_message: blittableValue.error_message == UIntPtr.Zero ? String.Empty : Marshal.PtrToStringUTF8((nint)blittableValue.error_message));
		}
	}
