/*
 * Converts a native pigment colour into its DTO: the guid pointer's text is parsed as a Guid
 * (Guid.Empty if the pointer is zero), the sort index passes through unchanged, and the rgb_w and
 * rgb_b sequences go through identity ToDto selectors.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class PigmentColorToDtoExtension
	{
		public static PigmentColorDto ToDto(this ref PigmentColor blittableValue)
		{
			return new PigmentColorDto(
				guid: blittableValue.guid == UIntPtr.Zero ? Guid.Empty : new Guid(Marshal.PtrToStringUTF8((nint)blittableValue.guid)),
				sort_index: blittableValue.sort_index,
				rgb_w: blittableValue.rgb_w.ToDto((ref int x) => x),
				rgb_b: blittableValue.rgb_b.ToDto((ref int x) => x));
		}
	}
