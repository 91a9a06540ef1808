/*
 * Copies the four numeric fields of a native Delta, L, C, h and e, unchanged into a DeltaDto.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class DeltaToDtoExtension
{
	public static DeltaDto ToDto(
		this ref Delta blittableValue
	)
	{
		return new DeltaDto(
			L: blittableValue.L,
			C: blittableValue.C,
			h: blittableValue.h,
			e: blittableValue.e
		);
	}
}
