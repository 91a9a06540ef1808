/*
 * Parses a recipe file: ReadHeader consumes the header, then ReadRecipes reads recipe records
 * until the stream ends. Each record holds text fields, a base ingredient, a block of colorant
 * names followed by a block of their concentrations, product and measurement data, a spectrum and
 * CIE L, a and b values. Concentrations are rescaled to percentages of the recipe total as each
 * record is read.
 */
namespace Selratia.Services.ImportExport.Largo;

using System;
using System.Collections.Generic;
using System.IO;
using Domain.ImportExport.Largo;
using Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Services.Serialization;

public class LargoLrfReader : LargoReader {
	/// <summary>
	/// Fields are read in on-disk order. UnknownAmount, RecipeAmount and Unknown3 each take two
	/// bytes, widened from Int16.
	/// </summary>
	public static LargoLrfHeader ReadHeader(BinaryReader reader) {
		return new LargoLrfHeader {
			UnknownAmount = reader.ReadInt16(),
			FileDescription = reader.ReadStringTrimmed(25),
			Unknown0 = reader.ReadBytes(LargoLrfHeader.Unknown0Size),
			Unknown1 = reader.ReadBytes(LargoLrfHeader.Unknown1Size),
			Version = reader.ReadStringTrimmed(4),
			Unknown5 = reader.ReadByte(),
			Unknown2 = reader.ReadBytes(LargoLrfHeader.Unknown2Size),
			Date = TryReadDate(reader),
			RecipeAmount = reader.ReadInt16(),
			Unknown3 = reader.ReadInt16(),
			Unknown4 = reader.ReadStringTrimmed(8),
			Unknown6 = reader.ReadBytes(LargoLrfHeader.Unknown6Size)
		};
	}

	/// <summary>
	/// Must be called after ReadHeader, because records are parsed from the current position.
	/// </summary>
	public static IList<LargoLrfRecipe> ReadRecipes(BinaryReader reader) {
		IList<LargoLrfRecipe> recipes = new List<LargoLrfRecipe>();

		LargoLrfRecipe nextRecipe;
		while ((nextRecipe = GetNextRecipe(reader)) != null) {
			recipes.Add(nextRecipe);
		}

		return recipes;
	}

	static LargoLrfRecipeIngredient CreateIngredient(IngredientType ingredientType) {
		return new LargoLrfRecipeIngredient { Type = ingredientType };
	}

	private static void ReadAndAddNameToIngredient(BinaryReader r, LargoLrfRecipeIngredient ingredient) {
		ingredient.Name = r.ReadStringTrimmed(10);
	}

	private static void ReadAndAddConcentrationToIngredient(BinaryReader r, LargoLrfRecipeIngredient ingredient) {
		ingredient.Concentration = r.ReadSingle();
	}

	public static LargoLrfRecipe GetNextRecipe(BinaryReader r) {
		if (r.PeekChar() == -1) return null;

		LargoLrfRecipe recipe = new LargoLrfRecipe();
		recipe.Number = r.ReadStringTrimmed(10);
		recipe.Name = r.ReadStringTrimmed(25);
		recipe.Customer = r.ReadStringTrimmed(20);
		recipe.Remark = r.ReadStringTrimmed(20);
		recipe.ColorantSet = r.ReadStringTrimmed(8);
		recipe.Date = TryReadDate(r);
		recipe.Unknown1 = r.ReadBytes(2);

		LargoLrfRecipeIngredient @base = CreateIngredient(IngredientType.Base);
		ReadAndAddNameToIngredient(r, @base);
		ReadAndAddConcentrationToIngredient(r, @base);
		recipe.Ingredients[0] = @base;

		// IngredientsCount becomes one past the last slot with a non-empty name, so earlier empty
		// slots are counted too: names in slots 1 and 3 but not 2 give 4.
		for (int i = 1; i < recipe.Ingredients.Length; i++) {
			LargoLrfRecipeIngredient ingredient = CreateIngredient(IngredientType.Colorant);
			ReadAndAddNameToIngredient(r, ingredient);
			recipe.Ingredients[i] = ingredient;
			if (ingredient.Name.Length != 0) {
				recipe.IngredientsCount = i + 1;
			}
		}

		// Every slot's concentration is read, empty or not, because skipping any would misalign
		// the rest of the record.
		for (int i = 1; i < recipe.Ingredients.Length; i++) {
			ReadAndAddConcentrationToIngredient(r, recipe.Ingredients[i]);
		}

		ScaleIngredientConcentrationTo100Percent(recipe);

		recipe.Unknown2 = r.ReadBytes(2);
		recipe.ProductId = (Int32)r.ReadInt16();
		recipe.Unknown3 = r.ReadBytes(4);
		recipe.SpMode = r.ReadStringTrimmed(5);
		recipe.Unknown4 = r.ReadBytes(2);

		recipe.Spectrum = ReadSpectrum(r, 20);

		recipe.CieL = r.ReadSingle();
		recipe.CieA = r.ReadSingle();
		recipe.CieB = r.ReadSingle();
		recipe.Unknown5 = r.ReadBytes(11);
		recipe.Gloss = (Int32)r.ReadChar();
		recipe.Unknown6 = r.ReadBytes(2);

		return recipe;
	}

	/// <summary>
	/// The sum of the counted concentrations is divided by 100, so each quotient is a percentage: 2
	/// and 6 sum to 8, the divisor is 0.08, and the results are 25 and 75. A zero sum gives NaN or
	/// infinity.
	/// </summary>
	private static void ScaleIngredientConcentrationTo100Percent(LargoLrfRecipe recipe) {
		Single concentrationSum = 0;
		for (Int32 i = 0; i < recipe.IngredientsCount; i++) {
			concentrationSum += recipe.Ingredients[i].Concentration;
		}

		concentrationSum /= 100;

		for (Int32 i = 0; i < recipe.IngredientsCount; i++) {
			recipe.Ingredients[i].ScaledConcentration = recipe.Ingredients[i].Concentration / concentrationSum;
		}
	}
}
