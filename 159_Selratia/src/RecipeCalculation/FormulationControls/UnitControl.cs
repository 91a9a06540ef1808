/*
 * Shows how a fixed sample amount appears in the user's chosen units for binder, white, colorant
 * and total, and lets the user edit or reset the unit settings held in a FormulationParametersBO.
 * Setting Model, setting UnitVisibility and a completed edit all end by refreshing the four
 * preview labels; reset does too once a model is set. Edits run in the EditUnits dialog on a
 * separate BO and reach the model only on OK. With no model set, the buttons and the refresh
 * return without doing anything.
 */
using Selratia.Biz.Temporary;
using Selratia.Biz.Recipe;
using Selratia.BusinessLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.RecipeCalculation.FormulationControls
{
    public partial class UnitControl : DevExpress.XtraEditors.XtraUserControl
    {
        private FormulationParametersBO model;
        public UnitControl()
        {
            InitializeComponent();
        }
        private void simpleButtonReset_Click(object sender, EventArgs e)
        {
            if (model == null)
            {
                return;
            }

            model.AcceptChanges();
            foreach (FormulationParametersDS.UnitsRow unitRow in model.Units)
            {
                // Rows already marked Deleted are skipped, so each remaining unit row is deleted
                // once.
                if (unitRow.RowState != System.Data.DataRowState.Deleted)
                {
                    unitRow.Delete();
                }
            }
            UpdateUnitSummaryDisplay();

        }
        /// <summary>
        /// Hidden keeps the designer from writing this property into generated initialization code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FormulationParametersBO Model
        {
            get { return this.model; }
            set
            {
                this.model = value;
                UpdateUnitSummaryDisplay();

            }
        }

        private void simpleButtonEdit_Click(object sender, EventArgs e)
        {
            // When modifying fp values don't do changes directly on fpds but in a temp variable.

            if (model == null)
            {
                return;
            }

            // The dialog works on this separate BO; model itself changes only in the OK branch
            // below.
            FormulationParametersBO tempFormulationParametersBO =
                new FormulationParametersBO(model);

            EditUnits editUnits = new EditUnits(tempFormulationParametersBO);

            if (editUnits.ShowDialog() == DialogResult.OK)
            {
                
                // Non-default rows flagged UseDefault take their settings from the default values
                // the user just confirmed.
                FormulationParametersDS.UnitsRow newDefaultValues = tempFormulationParametersBO.GetInitializedUnitValues(UnitIngredientType.Default);

                foreach (FormulationParametersDS.UnitsRow unitRow in tempFormulationParametersBO.Units)
                {
                    if (unitRow.IngredientType != (int)UnitIngredientType.Default)
                    {
                        if (unitRow.UseDefault)
                        {
                            FormulationParametersDS.CopyUnitRowSettings(newDefaultValues, unitRow);
                        }
                    }
                }

                // Copy tempFormulationParametersBO to real param.
                model.Units.Clear();
                // Clearing first leaves model.Units holding only the rows from the edited set
                // after the merge.
                model.Units.Merge(tempFormulationParametersBO.Units);

            }
            // This refresh also runs when the dialog is cancelled.
            UpdateUnitSummaryDisplay();
        }

        private void UpdateUnitSummaryDisplay()
        {
            if (model == null)
            {
                return;
            }

            // Only the first FormulationParameter row's type is read, so the table needs at least
            // one row.
            FORMULATION_TYPE formulationType = (FORMULATION_TYPE)model.FormulationParameter[0].FormulationType;

            // The same sample value 50.243345 is converted with each ingredient type's unit
            // settings and formatted to two decimals, so the four labels differ only in the units
            // applied.
            labelUnitPreviewBinder.Text = Formulation.ConvertToUserUnits(
                50.243345, formulationType, 1, model.GetInitializedUnitValues(UnitIngredientType.Binder), "N2");
            labelUnitPreviewWhite.Text = Formulation.ConvertToUserUnits(
                50.243345, formulationType, 1, model.GetInitializedUnitValues(UnitIngredientType.White), "N2");
            labelUnitPreviewColorant.Text = Formulation.ConvertToUserUnits(
                50.243345, formulationType, 1, model.GetInitializedUnitValues(UnitIngredientType.AllOthers), "N2");
            labelUnitPreviewTotal.Text = Formulation.ConvertToUserUnits(
                50.243345, formulationType, 1, model.GetInitializedUnitValues(UnitIngredientType.Sum), "N2");

        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GUI_ELEMENT_STATE UnitVisibility
        {
            set
            {
                // This property is write-only: it applies the state to the settings panel and then
                // refreshes the preview.
                Visibility.SetVisibility(panelControlUnitSettings, value);
                UpdateUnitSummaryDisplay();
            }
        }
    }
}
