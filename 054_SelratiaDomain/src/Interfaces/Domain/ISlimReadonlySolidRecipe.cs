using System;

namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
///     Get Solid recipe data, but only the ingredient name and skip anything related to concentration
/// </summary>
public interface ISlimReadonlySolidRecipe
{
    /// <summary>
    ///     Key to the ingredient.
    /// </summary>
    Guid IngredientOid { get; }

    /// <summary>
    /// Name and product code of the ingredient, without any concentration data.
    /// </summary>
    string IngredientName { get; }

    string ProductCode { get; }
}
