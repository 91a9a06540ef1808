/*
 * Flat row describing one ingredient of a colorant set as one user group sees it. It holds ids and
 * names for the group, the set and the ingredient, along with ingredient type, color group,
 * product code, visibility and approval flags, and a preview color. Every member is a public
 * mutable field that the constructor sets once, in parameter order.
 */
using System;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Tuples.IngredientVisibility
{
    public class IngredientVisibilityModel
    {
        public Guid UserGroupOid;

        public Guid ColorantSetOid;

        public string UserGroupName;

        public string ColorantSetName;
        
        public IngredientTypeSafe IngredientType;

        public ColorGroupTypeSafe ColorGroup;
        
        public string IngredientName;

        public Guid IngredientOid;

        public string ProductCode;

        /// <summary>
        /// IngredientVisibilitySaveModel carries the same three Guids and this flag, so a save
        /// payload maps directly from this row.
        /// </summary>
        public bool Visibility;

        public bool Approved;
        
        public string ColorPreview; // used for rendering the ColorantSelect ('#RRGGBB')

        /// <summary>
        /// Parameters are assigned one-to-one without validation, so null names or empty Guids pass
        /// straight through.
        /// </summary>
        public IngredientVisibilityModel(
            Guid userGroupOid,
            Guid colorantSetOid,
            string userGroupName,
            string colorantSetName,
            IngredientTypeSafe ingredientType,
            ColorGroupTypeSafe colorGroup,
            string ingredientName,
            Guid ingredientOid,
            string productCode,
            bool visibility,
            bool approved,
            string colorPreview)
        {
            this.UserGroupOid = userGroupOid;
            this.ColorantSetOid = colorantSetOid;
            this.UserGroupName = userGroupName;
            this.ColorantSetName = colorantSetName;
            this.IngredientType = ingredientType;
            this.ColorGroup = colorGroup;
            this.IngredientName = ingredientName;
            this.IngredientOid = ingredientOid;
            this.ProductCode = productCode;
            this.Visibility = visibility;
            this.Approved = approved;
            this.ColorPreview = colorPreview;
        }
    }
}
