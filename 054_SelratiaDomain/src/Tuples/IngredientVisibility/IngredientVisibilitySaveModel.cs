/*
 * Minimal payload that identifies one ingredient in one colorant set for one user group, together
 * with the visibility flag to store; it mirrors the key fields of IngredientVisibilityModel.
 */
using System;

namespace Selratia.Domain.Tuples.IngredientVisibility
{
    public class IngredientVisibilitySaveModel
    {
        public Guid UserGroupOid;

        public Guid IngredientOid;

        public Guid ColorantSetOid;

        public bool Visibility;

        public IngredientVisibilitySaveModel(Guid userGroupOid, Guid ingredientOid, Guid colorantSetOid, bool visibility)
        {
            this.UserGroupOid = userGroupOid;
            this.IngredientOid = ingredientOid;
            this.ColorantSetOid = colorantSetOid;
            this.Visibility = visibility;
        }
    }
}
