/*
 * Creates attached ingredients that are linked to a parent ingredient and carry a ratio and a
 * parent percentage.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using System;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    ///     Factory for creating <see cref="AttachedIngredient" /> entities.
    /// </summary>
    public interface IAttachedIngredientFactory : IEntityFactoryBase<AttachedIngredient>
    {
        /// <summary>
        /// Takes every value explicitly; the ingredient type and color group are written fully
        /// qualified so that the Specify.Domain enums are used.
        /// </summary>
        AttachedIngredient Create(
          Guid ingredientOid,
          Guid parentIngredientOid,
          Specify.Domain.Models.ColorantSetAggregate.IngredientType ingredientType,
          string name,
          Specify.Domain.Models.ColorantSetAggregate.ColorGroup colorGroup,
          double ratio,
          double parentPercentage,
          string colorPreview);

        /// <summary>
        /// Takes an Ingredient object in place of the separate key, type, name, group and preview
        /// arguments.
        /// </summary>
        AttachedIngredient Create(Ingredient ingredient, Guid parentIngredientOid, double ratio, double parentPercentage);
    }
}
