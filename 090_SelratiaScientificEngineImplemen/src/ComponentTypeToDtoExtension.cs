/*
 * Maps the native ComponentType enum to the managed one of the same name by casting its underlying
 * value.
 */
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

static class ComponentTypeToDtoExtension
{
	public static Selratia.ScientificEngine.Abstractions.ComponentType ToDto(
		this ref ComponentType blittableValue
	)
	{
		// An enum cast keeps the number as is, so both enums must use the same numbering.
		return (Selratia.ScientificEngine.Abstractions.ComponentType)blittableValue;
	}
}
