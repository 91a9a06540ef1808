/*
 * Lets the user pick an illuminant from a lookup list and an observer from a two-item radio group,
 * and keeps the pair in an IlluminantModel exposed through IlluminantModel. A change in either
 * editor calls UpdateModel, which builds a new condition from both editors and assigns it to the
 * model. When the model's value changes, its OnValueChanged handler copies the model's values back
 * into the editors. Setting CoordCalcCondition from code raises inInit, so editor events fired
 * while the model is being updated do not write back into it; Dispose removes the model handler.
 */
using System;
using System.ComponentModel;
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry;
using Selratia.Domain.Notification;
using Selratia.Utils;

namespace Selratia.Controls.UI
{
    public partial class IlluminantControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// True only while the CoordCalcCondition setter is assigning the model; UpdateModel
        /// returns at once while it is set.
        /// </summary>
        private bool inInit;

        private readonly IlluminantModel model = new IlluminantModel();

        public IlluminantControl()
        {
            InitializeComponent();

            // The drop-down row count equals the number of active illuminants, so the whole list
            // shows without scrolling.
            var illuminants = new LightFactory().GetActiveIlluminants();
            lookUpEditIlluminant.Properties.DataSource = illuminants;
            int illuminantCount = illuminants.Length;
            lookUpEditIlluminant.Properties.DropDownRows = illuminantCount;

            // Runs before the handlers below are attached, so putting the model's default values
            // into the editors does not call UpdateModel.
            UpdateUI();

            model.OnValueChanged += model_OnValueChanged;
            radioGroupObserver.SelectedIndexChanged += radioGroupObserver_SelectedIndexChanged;
            lookUpEditIlluminant.EditValueChanged += lookUpEditIlluminant_EditValueChanged;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ObserverVisible
        {
            get { return radioGroupObserver.Visible; }
            set { radioGroupObserver.Visible = value; }
        }

        void model_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            lookUpEditIlluminant.EditValue = model.CoordCalcCondition.Illuminant;
            radioGroupObserver.EditValue = model.CoordCalcCondition.Observer;
        }

        public IlluminantModel IlluminantModel { get { return model; } }

        private void UpdateModel()
        {
            if(inInit)
            {
                return;
            }
            var illuminant = (String)lookUpEditIlluminant.EditValue;
            // Both editors are read on every change, so the condition always pairs the current
            // observer with the current illuminant; the model ignores a condition equal to the one
            // it holds.
            model.CoordCalcCondition = new CoordCalcConditionImpl((int)radioGroupObserver.EditValue, illuminant);
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICoordCalcCondition CoordCalcCondition
        {
            // Write-only and hidden from the designer; a null value is ignored and leaves the
            // model unchanged.
            set
            {
                if(value == null)
                {
                    return;
                }
                inInit = true;
                model.CoordCalcCondition = value;
                inInit = false;
            }
        }

        private void radioGroupObserver_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateModel();
        }

        private void lookUpEditIlluminant_EditValueChanged(object sender, System.EventArgs e)
        {
            UpdateModel();
        }

    }
}
