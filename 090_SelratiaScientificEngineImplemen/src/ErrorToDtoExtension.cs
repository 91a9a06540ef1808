/*
 * Converts the native tagged error union into an ErrorDto by reading the tag and converting only
 * the union member that the tag selects.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class ErrorToDtoExtension
{
	public static ErrorDto ToDto(
		this ref Error blittableValue
	)
	{
		// Only the member named by the tag holds meaningful data, so reading any other member of u
		// would misread the shared bytes.
		return blittableValue.tag switch
		{
			Error.ErrorTags.LegacyError => blittableValue.u.LegacyError.ToDto(),
			Error.ErrorTags.InputValidationError => blittableValue.u.InputValidationError.ToDto(),
			Error.ErrorTags.InternalError => blittableValue.u.InternalError.ToDto(),
			Error.ErrorTags.FailureError => blittableValue.u.FailureError.ToDto(),
			Error.ErrorTags.CriticalError => blittableValue.u.CriticalError.ToDto(),
			_ => throw new ArgumentOutOfRangeException("blittableValue.tag", "Invalid union tag value"),
		};
	}
}
