using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.IngredientAggregate;
using System.ComponentModel;

namespace Selratia.ColorHub.Adapters;

/// <summary>
/// Contains the methods for mapping between <see cref="IngredientTypeDtoEnum"/>
/// and <see cref="IngredientTypeEnum"/>
/// </summary>
public static class IngredientTypeMapper
{
    #region Public methods

    /// <summary>
    /// Maps an <see cref="IngredientTypeDtoEnum"/> to an enum of type <see cref="IngredientTypeEnum"/>
    /// </summary>
    /// <param name="ingredientTypeDtoEnum">The Dto version of an <see cref="IngredientTypeDtoEnum"/>.</param>
    /// <returns>
    /// The <see cref="IngredientTypeEnum"/> that corresponds to <paramref name="ingredientTypeDtoEnum"/>
    /// </returns>
    /// <exception cref="InvalidEnumArgumentException">
    /// Thrown if we don't know how to convert <paramref name="ingredientTypeDtoEnum"/>
    /// to an <see cref="IngredientTypeEnum"/> 
    /// </exception>
    public static IngredientTypeEnum Map(IngredientTypeDtoEnum ingredientTypeDtoEnum)
    {
        // Each case maps a member to the member of the same name on the other enum, so adding a
        // type to one enum needs a matching case here and in the reverse method.
        switch (ingredientTypeDtoEnum)
        {
            case IngredientTypeDtoEnum.Additive:            return IngredientTypeEnum.Additive;
            case IngredientTypeDtoEnum.Binder:              return IngredientTypeEnum.Binder;
            case IngredientTypeDtoEnum.Colorant:            return IngredientTypeEnum.Colorant;
            case IngredientTypeDtoEnum.Effectpigment:       return IngredientTypeEnum.Effectpigment;
            case IngredientTypeDtoEnum.Hardener:            return IngredientTypeEnum.Hardener;
            case IngredientTypeDtoEnum.Leftover:            return IngredientTypeEnum.Leftover;
            case IngredientTypeDtoEnum.Solvent:             return IngredientTypeEnum.Solvent;
            case IngredientTypeDtoEnum.TechBinder:          return IngredientTypeEnum.TechBinder;
            // Any value without a case lands here, including an integer cast to the enum that
            // names no member. The exception is raised instead of returning a default type, so an
            // unknown type from a partner is rejected rather than stored as something else.
            default:
                throw new InvalidEnumArgumentException($"Could not map IngredientTypeDtoEnum {ingredientTypeDtoEnum} to an IngredientType");
        }
    }

    /// <summary>
    /// Maps an <see cref="IngredientTypeEnum"/> to an enum of type <see cref="IngredientTypeDtoEnum"/>
    /// </summary>
    /// <param name="ingredientType">The <see cref="IngredientTypeEnum"/> we want to map</param>
    /// <returns>
    /// The corresponding <see cref="IngredientTypeDtoEnum"/>.
    /// </returns>
    /// <exception cref="InvalidEnumArgumentException">
    /// Thrown if we cannot map <paramref name="ingredientType"/> to an
    /// <see cref="IngredientTypeDtoEnum"/>
    /// </exception>
    public static IngredientTypeDtoEnum Map(IngredientTypeEnum ingredientType)
    {
        // This is the reverse of the method above and must list the same eight members. If a case
        // is missing on either side, an ingredient can be read in but not sent back out, or the
        // other way round.
        switch(ingredientType)
        {
            case IngredientTypeEnum.Additive:           return IngredientTypeDtoEnum.Additive;
            case IngredientTypeEnum.Binder:             return IngredientTypeDtoEnum.Binder;
            case IngredientTypeEnum.Colorant:           return IngredientTypeDtoEnum.Colorant;
            case IngredientTypeEnum.Effectpigment:      return IngredientTypeDtoEnum.Effectpigment;
            case IngredientTypeEnum.Hardener:           return IngredientTypeDtoEnum.Hardener;
            case IngredientTypeEnum.Leftover:           return IngredientTypeDtoEnum.Leftover;
            case IngredientTypeEnum.Solvent:            return IngredientTypeDtoEnum.Solvent;
            case IngredientTypeEnum.TechBinder:         return IngredientTypeDtoEnum.TechBinder;
            // This uses the message-only InvalidEnumArgumentException constructor, unlike the
            // illuminant mapper, which passes the argument name, the integer value and the enum
            // type. Callers matching on those properties get nothing from this one.
            default:
                throw new InvalidEnumArgumentException($"Could not map IngredientType {ingredientType} to an IngredientTypeDtoEnum");
        }
    }

    #endregion
}
