/*
 * Builds a BatchCorrectionResultDto from the native batch correction record, copying the
 * concentration and paste spans element by element and turning the native flag into a boolean.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class BatchCorrectionResultToDtoExtension
{
	public static BatchCorrectionResultDto ToDto(
		this ref BatchCorrectionResult blittableValue
	)
	{
		return new BatchCorrectionResultDto(
			concentration: blittableValue.concentration.ToDto(static (ref double x) => x),
			paste: blittableValue.paste.ToDto(static (ref double x) => x),
			calc_fit: blittableValue.calc_fit != 0U,
			batch_amount: blittableValue.batch_amount
		);
	}
}
