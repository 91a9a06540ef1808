/*
 * Copies a native batch result into its DTO: the dosage is taken as is and the paste span is
 * copied element by element as doubles.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class BatchResultToDtoExtension
{
	public static BatchResultDto ToDto(
		this ref BatchResult blittableValue
	)
	{
		return new BatchResultDto(
			dosage: blittableValue.dosage,
			paste: blittableValue.paste.ToDto(static (ref double x) => x)
		);
	}
}
