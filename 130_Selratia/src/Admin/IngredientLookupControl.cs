using System;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    /// <summary>
    /// Drop-down of the ingredients of a colorant set, narrowed to one kind of ingredient
    /// (<see cref="INGREDIENT_FILTER"/>); the calibration sample dialogs pick the binder, white,
    /// black, colorant, effect, leftover or additive of a sample row with it.
    /// </summary>
    public class IngredientLookupControl : LookUpEdit
    {
        private ColorantSetBO colorantSet;
        private INGREDIENT_FILTER ingredientFilter = INGREDIENT_FILTER.All;

        public IngredientLookupControl()
        {
            Properties.DisplayMember = "Name";
            Properties.ValueMember = "Ingredient_OID";
            Properties.NullText = string.Empty;
        }

        /// <summary>
        /// The colorant set whose ingredients are offered; null offers none.
        /// </summary>
        public ColorantSetBO ColorantSet
        {
            get => colorantSet;
            set
            {
                colorantSet = value;
                RefreshList();
            }
        }

        /// <summary>
        /// The kind of ingredient offered. Changing it rebuilds the list and drops a selection
        /// the new filter does not offer.
        /// </summary>
        public INGREDIENT_FILTER IngredientFilter
        {
            get => ingredientFilter;
            set
            {
                ingredientFilter = value;
                RefreshList();
            }
        }

        /// <summary>
        /// The OID of the chosen ingredient, <see cref="Guid.Empty"/> while none is chosen.
        /// </summary>
        public Guid SelectedIngredient => EditValue is Guid oid ? oid : Guid.Empty;

        private void RefreshList()
        {
            if (colorantSet == null)
            {
                Properties.DataSource = null;
                EditValue = null;
                return;
            }

            var view = new DataView(colorantSet.Ingredient, GetRowFilter(ingredientFilter), "Name", DataViewRowState.CurrentRows);
            Properties.DataSource = view;

            // A selection the new list does not hold is cleared.
            if (EditValue is Guid oid && !FindInView(view, oid))
            {
                EditValue = null;
            }
        }

        private static bool FindInView(DataView view, Guid oid)
        {
            foreach (DataRowView rowView in view)
            {
                if (((ColorantSetDS.IngredientRow)rowView.Row).Ingredient_OID == oid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// White and black are colour groups of colorants (as ColorantSetDsExtensions.IsWhite/IsBlack
        /// read them); the other filters are ingredient types.
        /// </summary>
        private static string GetRowFilter(INGREDIENT_FILTER filter)
        {
            switch (filter)
            {
                case INGREDIENT_FILTER.Binder:
                    return $"IngredientType = {(int)IngredientType.Binder}";
                case INGREDIENT_FILTER.White:
                    return $"IngredientType = {(int)IngredientType.Colorant} AND ColorGroup = {(int)ColorGroup.White}";
                case INGREDIENT_FILTER.Black:
                    return $"IngredientType = {(int)IngredientType.Colorant} AND ColorGroup = {(int)ColorGroup.Black}";
                case INGREDIENT_FILTER.Colorant:
                    return $"IngredientType = {(int)IngredientType.Colorant}";
                case INGREDIENT_FILTER.Additive:
                    return $"IngredientType = {(int)IngredientType.Additive}";
                case INGREDIENT_FILTER.Effect:
                    return $"IngredientType = {(int)IngredientType.Effectpigment}";
                case INGREDIENT_FILTER.LeftOver:
                    return $"IngredientType = {(int)IngredientType.Leftover}";
                default:
                    return string.Empty;
            }
        }
    }
}
