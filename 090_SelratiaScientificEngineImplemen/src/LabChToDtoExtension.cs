/*
 * Copies the five numeric members of a native LabCh value field by field into a LabChDto.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class LabChToDtoExtension
	{
		public static LabChDto ToDto(this ref LabCh blittableValue)
		{
			return new LabChDto(
				L: blittableValue.L,
				a: blittableValue.a,
				b: blittableValue.b,
				C: blittableValue.C,
				h: blittableValue.h);
		}
	}
