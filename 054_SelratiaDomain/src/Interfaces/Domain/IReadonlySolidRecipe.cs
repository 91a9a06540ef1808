using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// Read-only interface for the <see cref="SolidRecipe"/>.
/// See <see cref="IRecipeIngredient"/> for more information.
/// </summary>
public interface IReadonlySolidRecipe: IReadonlyRecipeIngredient, ISlimReadonlySolidRecipe
{
    /// <summary>
    /// When you do NOT know if the ingredient is mass or volumetric based and you just want ... well something.
    /// </summary>
    double GetContent(bool isVolumetric);

    /// <summary>
    /// Addition in the given amount type.
    /// </summary>
    double GetAddition(AmountTypeEnum amountType);

    /// <summary>
    ///     Will return a valid number for <see cref="GetContent" /> or throw an exception.
    /// </summary>
    double GetContentOrThrow(bool isVolumetric);
}
