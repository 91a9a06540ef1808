/*
 * Converts a native ingredient amount into its DTO, parsing the id pointer's UTF-8 text as a Guid
 * and passing the amount through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class IngredientAmountToDtoExtension
	{
		public static IngredientAmountDto ToDto(this ref IngredientAmount blittableValue)
		{
			// A zero id pointer gives Guid.Empty rather than a parse attempt.
			return new IngredientAmountDto(
				ingredient_id: blittableValue.ingredient_id == UIntPtr.Zero ? Guid.Empty : new Guid(Marshal.PtrToStringUTF8((nint)blittableValue.ingredient_id)),
				amount: blittableValue.amount);
		}
	}
