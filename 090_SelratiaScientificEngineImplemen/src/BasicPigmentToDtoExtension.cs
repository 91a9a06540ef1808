/*
 * Converts a native BasicPigment record into its managed DTO by converting its two nested fields,
 * config and optical data, through their own ToDto extensions.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class BasicPigmentToDtoExtension
{
	public static BasicPigmentDto ToDto(
		this ref BasicPigment blittableValue
	)
	{
		return new BasicPigmentDto(
			config: blittableValue.config.ToDto(),
			optical_data: blittableValue.optical_data.ToDto()
		);
	}
}
