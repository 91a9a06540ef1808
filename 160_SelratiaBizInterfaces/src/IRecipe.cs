/*
 * A recipe exposes its ingredients as an enumerator and a BindingList. Ingredients are added blank
 * or from an IIngredient, removed, looked up by ingredient Guid, checked for presence or cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Biz.Interfaces
{
	public interface IRecipe: IBO
	{
		IEnumerator<IRecipeIngredient> IngredientsEnum { get; }
        BindingList<IRecipeIngredient> Ingredients { get; }
        IRecipeIngredient AddRecipeIngredient();
		void RemoveRecipeIngredient(IRecipeIngredient ingredient);
		bool HasIngredients();
		void Clear();
		IRecipeIngredient AddRecipeIngredient(IIngredient ingredient);
		IRecipeIngredient GetIngredient(Guid ingredientOID);
	}
}
