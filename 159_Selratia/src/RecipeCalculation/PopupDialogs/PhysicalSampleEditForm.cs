/*
 * Dialog that wraps PhysicalSampleEditControl to edit a physical sample. Every public property and
 * both ISupportInitialize calls pass straight through to the embedded control, so callers set the
 * samples, colorant set and parameter objects on the form before showing it. OK asks the control
 * to validate and, only when valid, to collect its data before closing with DialogResult.OK.
 * Cancel asks the control to revert and closes with DialogResult.Cancel. When validation fails the
 * form stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls.UI;
using DevExpress.XtraEditors;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public class PhysicalSampleEditForm : RootForm2, ISupportInitialize
    {
        private IContainer? components;
        private SimpleButton buttonOK;
        private SimpleButton buttonCancel;
        private PhysicalSampleEditControl physicalSampleEditControl;

        public PhysicalSampleEditForm()
        {
            InitializeComponent();
            Icon = Images.ImageLoader.Instance.GetColormatchIcon();
        }

        [Category("PhysicalSampleEditForm")]
        [DefaultValue(null)]
        [Browsable(false)]
        public BusinessObject.SampleBO? SampleBO
        {
            get => physicalSampleEditControl.SampleBO;
            set => physicalSampleEditControl.SampleBO = value;
        }

        [Category("PhysicalSampleEditForm")]
        [DefaultValue(null)]
        [Browsable(false)]
        public BusinessObject.SampleBO? PreviousPhysicalSample
        {
            get => physicalSampleEditControl.PreviousPhysicalSample;
            set => physicalSampleEditControl.PreviousPhysicalSample = value;
        }

        [Category("PhysicalSampleEditForm")]
        [DefaultValue(null)]
        [Browsable(false)]
        public BusinessObject.ColorantSetBO? ColorantSetBO
        {
            get => physicalSampleEditControl.ColorantSetBO;
            set => physicalSampleEditControl.ColorantSetBO = value;
        }

        [Category("PhysicalSampleEditForm")]
        [DefaultValue(null)]
        [Browsable(false)]
        public BusinessObject.SampleBO? BackingSampleBO
        {
            get => physicalSampleEditControl.BackingSampleBO;
            set => physicalSampleEditControl.BackingSampleBO = value;
        }

        [Category("PhysicalSampleEditForm")]
        [DefaultValue(null)]
        [Browsable(false)]
        public BusinessObject.SampleBO? TargetSampleBO
        {
            get => physicalSampleEditControl.TargetSampleBO;
            set => physicalSampleEditControl.TargetSampleBO = value;
        }

        [Category("PhysicalSampleEditForm")]
        [DefaultValue(null)]
        [Browsable(false)]
        public Biz.Temporary.FormulationParametersBO? FormulationParametersBO
        {
            get => physicalSampleEditControl.FormulationParametersBO;
            set => physicalSampleEditControl.FormulationParametersBO = value;
        }

        [Category("PhysicalSampleEditForm")]
        [DefaultValue(null)]
        [Browsable(false)]
        public Biz.Temporary.CalculationParametersBO? CalculationParametersBO
        {
            get => physicalSampleEditControl.CalculationParametersBO;
            set => physicalSampleEditControl.CalculationParametersBO = value;
        }

        /// <summary>
        /// Write-only: the state row is handed to the control, and it is hidden from designer
        /// serialization so it is never written into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Domain.DbEntities.JobAggregate.ColormatchTemplateBlob.ColormatchTemplateDS.ColorantsControlStateRow?
            ColorantsControlState
        {
            set => physicalSampleEditControl.ColorantsControlState = value;
        }

        /// <summary>
        /// Forwarding lets a caller batch property assignments on the control between BeginInit and
        /// EndInit, the same way InitializeComponent does.
        /// </summary>
        public void BeginInit()
        {
            physicalSampleEditControl.BeginInit();
        }

        public void EndInit()
        {
            physicalSampleEditControl.EndInit();
        }

        /// <summary>
        /// Enter also reaches this handler because the designer makes this button the AcceptButton.
        /// The button has no DialogResult of its own, so an invalid entry leaves the dialog open
        /// for correction.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            UseWaitCursor = true;
            if (physicalSampleEditControl.IsValid())
            {
                // Collection is triggered only for entries the control reports as valid.
                physicalSampleEditControl.CollectData();
                DialogResult = DialogResult.OK;
                Close();
            }

            // The wait cursor is cleared in both outcomes, including after Close on the valid
            // path.
            UseWaitCursor = false; 
        }

        /// <summary>
        /// Escape reaches this handler too, because the designer sets this button as CancelButton.
        /// RevertData runs before Close so the control can restore its state first.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            UseWaitCursor = true;
            physicalSampleEditControl.RevertData();
            DialogResult = DialogResult.Cancel;
            Close();
            UseWaitCursor = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base Form disposes the child
            // controls through its Controls collection.
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhysicalSampleEditForm));
            buttonOK = new SimpleButton();
            buttonCancel = new SimpleButton();
            physicalSampleEditControl = new PhysicalSampleEditControl();
            ((ISupportInitialize)physicalSampleEditControl).BeginInit();
            SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.Click += buttonOK_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Click += buttonCancel_Click;
            // 
            // physicalSampleEditControl
            // 
            resources.ApplyResources(physicalSampleEditControl, "physicalSampleEditControl");
            physicalSampleEditControl.Name = "physicalSampleEditControl";
            // 
            // PhysicalSampleEditForm
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(physicalSampleEditControl);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Name = "PhysicalSampleEditForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            ((ISupportInitialize)physicalSampleEditControl).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
