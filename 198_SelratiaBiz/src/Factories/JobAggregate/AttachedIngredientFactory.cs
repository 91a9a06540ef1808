/*
 * Builds AttachedIngredient entities, starting from the blank instance that the base factory
 * gives. Values come either all from the caller or from an existing Ingredient. In the second case
 * the ingredient supplies identity, type, name, colour group and preview colour, and the caller
 * supplies the parent, the ratio and the parent percentage.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Biz.Factories.JobAggregate
{
    /// <summary>
    /// Creates ingredients attached to a parent ingredient in the combinatorics parameters, with
    /// their ratio to the parent and the parent's percentage.
    /// </summary>
    public class AttachedIngredientFactory : EntityFactoryBase<AttachedIngredient>, IAttachedIngredientFactory
    {
        public AttachedIngredient Create(Guid ingredientOid, Guid parentIngredientOid, IngredientType ingredientType,
            string name, ColorGroup colorGroup, double ratio, double parentPercentage, string colorPreview)
        {
            // Create() from EntityFactoryBase gives the blank entity, and each assignment below
            // replaces one of its default values.
            var attachedIngredient = Create();
            attachedIngredient.IngredientOid = ingredientOid;
            attachedIngredient.ParentIngredientOid = parentIngredientOid;
            attachedIngredient.IngredientType = ingredientType;
            attachedIngredient.Name = name;
            attachedIngredient.ColorGroup = colorGroup;
            attachedIngredient.Ratio = ratio;
            attachedIngredient.ParentPercentage = parentPercentage;
            attachedIngredient.DisplayColor = colorPreview;
            return attachedIngredient;
        }

        public AttachedIngredient Create(Ingredient ingredient,
            Guid parentIngredientOid, double ratio, double parentPercentage)
        {
            // Fails early on a null ingredient, before any of its properties are read.
            NullCheck(ingredient, nameof(ingredient));
            // The ingredient's DisplayColorOverWhiteBlack becomes the attached ingredient's
            // DisplayColor.
            return Create(ingredient.IngredientOid, parentIngredientOid, ingredient.IngredientType, ingredient.Name,
                ingredient.ColorGroup, ratio, parentPercentage, ingredient.DisplayColorOverWhiteBlack);
        }
    }
}
