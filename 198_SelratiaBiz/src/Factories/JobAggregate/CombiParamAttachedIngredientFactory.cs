/*
 * Builds AttachedIngredient entries for combinatorics parameters. The copy overload reads all
 * eight values from an existing entry and passes them to the field overload, which writes them
 * onto a fresh instance from the base Create. The two Guid links to the ingredient and its parent
 * are kept unchanged, so a copy still points at the same ingredients.
 */
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class CombiParamAttachedIngredientFactory : EntityFactoryBase<AttachedIngredient>,
                                                       ICombiParamAttachedIngredientFactory
    {
        /// <summary>
        /// Returns a separate AttachedIngredient holding the source's values, which is how
        /// CombinatoricsParametersFactory copies attached ingredients. The source's properties are
        /// read directly, so it must not be null.
        /// </summary>
        public AttachedIngredient Create(AttachedIngredient attachedIngredient)
        {
            return Create(attachedIngredient.IngredientOid,
                          attachedIngredient.ParentIngredientOid,
                          attachedIngredient.IngredientType,
                          attachedIngredient.Name,
                          attachedIngredient.ColorGroup,
                          attachedIngredient.DisplayColor,
                          attachedIngredient.Ratio,
                          attachedIngredient.ParentPercentage);
        }

        public AttachedIngredient Create(Guid ingredientOid,
                                         Guid parentIngredientOid,
                                         IngredientType ingredientType,
                                         string name,
                                         ColorGroup colorGroup,
                                         string displayColor,
                                         double ratio,
                                         double parentPercentage)
        {
            var newAttachedIngredient = this.Create();
            newAttachedIngredient.IngredientOid = ingredientOid;
            newAttachedIngredient.ParentIngredientOid = parentIngredientOid;
            newAttachedIngredient.IngredientType = ingredientType;
            newAttachedIngredient.Name = name;
            newAttachedIngredient.ColorGroup = colorGroup;
            newAttachedIngredient.DisplayColor = displayColor;
            newAttachedIngredient.Ratio = ratio;
            newAttachedIngredient.ParentPercentage = parentPercentage;
            return newAttachedIngredient;
        }       
    }
}
