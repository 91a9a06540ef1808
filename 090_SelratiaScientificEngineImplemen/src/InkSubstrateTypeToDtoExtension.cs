/*
 * Maps the native substrate-type enum to the abstractions enum of the same name with a plain cast.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class InkSubstrateTypeToDtoExtension
	{
		public static Selratia.ScientificEngine.Abstractions.InkSubstrateType ToDto(this ref InkSubstrateType blittableValue)
		{
			// The cast keeps the underlying number and does no range check, so a value the target
			// enum does not define passes through unchanged.
			return (Selratia.ScientificEngine.Abstractions.InkSubstrateType)blittableValue;
		}
	}
