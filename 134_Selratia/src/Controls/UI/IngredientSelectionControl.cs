/*
 * Lays out the ingredients of one colorant set on four tabs, each holding an IngredientGrid, and
 * shares one selection model across all four. SetData fills the grids, and SelectedIngredients
 * hands the same model to every grid, so a tick made on one tab shows on the others.
 * ColorantsControlState decides which tabs show; it is read when the control loads and again on
 * each tab change.
 */
#region

using Selratia.Biz.Recipe;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.Biz.Interfaces.Windows;
using DevExpress.XtraTab;

#endregion

namespace Selratia.Controls.UI
{
    public partial class IngredientSelectionControl : XtraUserControl
    {
        public IngredientSelectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears all four tabs and then refills them, so repeated calls do not duplicate rows. Tab
        /// 1 holds neutral binders, tintable binders, tinters, additives and liquids. Tab 2 holds
        /// the white and black pigments and the effect pigments, tab 3 the coloured pigments, and tab 4
        /// leftovers (the template's BlackWhiteEffects and Colorants states). The
        /// selection passed here is used only to decide which unapproved ingredients are listed.
        /// Ticks show once the model is also assigned through SelectedIngredients.
        /// </summary>
        public void SetData(IColorantSet colorantSet, IngredientSelectionModel selectedIngredients)
        {
            // Clearing first leaves the selection model untouched, so earlier ticks survive a
            // refill.
            ingredientGrid1.ClearData();
            ingredientGrid2.ClearData();
            ingredientGrid3.ClearData();
            ingredientGrid4.ClearData();

            ingredientGrid1.AddData(colorantSet, selectedIngredients, IngredientType.Binder, IngredientColor.All);
            ingredientGrid1.AddData(colorantSet, selectedIngredients, IngredientType.Base, IngredientColor.All);
            ingredientGrid1.AddData(colorantSet, selectedIngredients, IngredientType.Tinter, IngredientColor.All);
            ingredientGrid1.AddData(colorantSet, selectedIngredients, IngredientType.Additive, IngredientColor.All);
            ingredientGrid1.AddData(colorantSet, selectedIngredients, IngredientType.Solvent, IngredientColor.All);

            ingredientGrid2.AddData(colorantSet, selectedIngredients, IngredientType.Colorant, IngredientColor.WhiteBlack);
            ingredientGrid2.AddData(colorantSet, selectedIngredients, IngredientType.Effectpigment, IngredientColor.All);

            ingredientGrid3.AddData(colorantSet, selectedIngredients, IngredientType.Colorant, IngredientColor.Colored);

            ingredientGrid4.AddData(colorantSet, selectedIngredients, IngredientType.Leftover, IngredientColor.All);
        }

        /// <summary>
        /// The grids are private and this setter assigns all four, so the first grid's model stands
        /// for all of them.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IngredientSelectionModel SelectedIngredients
        {
            get
            {
                return ingredientGrid1.SelectedIngredients;
            }

            set
            {
                ingredientGrid1.SelectedIngredients = value;
                ingredientGrid2.SelectedIngredients = value;
                ingredientGrid3.SelectedIngredients = value;
                ingredientGrid4.SelectedIngredients = value;
            }
        }

        /// <summary>
        /// Commits any open cell edit on all four tabs, including tabs not currently shown.
        /// </summary>
        public void FinishPendingEditor()
        {
            ingredientGrid1.FinishPendingEditor();
            ingredientGrid2.FinishPendingEditor();
            ingredientGrid3.FinishPendingEditor();
            ingredientGrid4.FinishPendingEditor();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColormatchTemplateDS.ColorantsControlStateRow ColorantsControlState
        {
            get
            {
                return colorantsControlState;
            }

            // Setting the row does not re-evaluate tab visibility. That happens on load and on the
            // next tab change.
            set
            {
                colorantsControlState = value;
            }
        }

        private void IngredientSelectionControl_Load(object sender, EventArgs e)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Tab visibility is recomputed on every page change, so a state row assigned after loading
        /// takes effect on the next switch.
        /// </summary>
        private void xtraTabControl1_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            // Without a state row the tabs keep whatever visibility they already have.
            if (ColorantsControlState == null)
            {
                return;
            }

            // A null column in the state row counts as OPTIONAL, so a partly filled row still
            // yields a state for every tab. The stored byte is cast to GUI_ELEMENT_STATE.
            GUI_ELEMENT_STATE bindersAdditivesState = (GUI_ELEMENT_STATE)(ColorantsControlState.IsBindersAdditivesStateNull() ? (byte)GUI_ELEMENT_STATE.OPTIONAL : ColorantsControlState.BindersAdditivesState);
            GUI_ELEMENT_STATE blackWhiteEffectsState = (GUI_ELEMENT_STATE)(ColorantsControlState.IsBlackWhiteEffectsStateNull() ? (byte)GUI_ELEMENT_STATE.OPTIONAL : ColorantsControlState.BlackWhiteEffectsState);
            GUI_ELEMENT_STATE colorantsState = (GUI_ELEMENT_STATE)(ColorantsControlState.IsColorantsStateNull() ? (byte)GUI_ELEMENT_STATE.OPTIONAL : ColorantsControlState.ColorantsState);
            GUI_ELEMENT_STATE leftoverState = (GUI_ELEMENT_STATE)(ColorantsControlState.IsLeftoverStateNull() ? (byte)GUI_ELEMENT_STATE.OPTIONAL : ColorantsControlState.LeftoverState);

            // Tab 1 follows BindersAdditivesState, tab 2 BlackWhiteEffectsState, tab 3
            // ColorantsState and tab 4 LeftoverState; Visibility.SetVisibility decides how each
            // state shows or hides its page.
            Visibility.SetVisibility(xtraTabPage1, bindersAdditivesState);
            Visibility.SetVisibility(xtraTabPage2, blackWhiteEffectsState);
            Visibility.SetVisibility(xtraTabPage3, colorantsState);
            Visibility.SetVisibility(xtraTabPage4, leftoverState);
        }
    }
}
