/*
 * Converts a native ink substrate config into its DTO, parsing the id pointer's UTF-8 text as a
 * Guid (Guid.Empty when the pointer is zero) and mapping the type through its ToDto.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstrateConfigToDtoExtension
	{
		public static InkSubstrateConfigDto ToDto(this ref InkSubstrateConfig blittableValue)
		{
			return new InkSubstrateConfigDto(
				id: blittableValue.id == UIntPtr.Zero ? Guid.Empty : new Guid(Marshal.PtrToStringUTF8((nint)blittableValue.id)),
				type: blittableValue.type.ToDto());
		}
	}
