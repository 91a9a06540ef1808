/*
 * Provides the entry panel for a volume amount, with a scale-to mode and a choice between an
 * absolute amount and a percentage. The designer fills both radio groups from resources in the
 * constructor, and code later refills them: the percentage group on Load and the scale-to group
 * whenever SetIndustryType is called.
 */
using System;
using System.Windows.Forms;

using Selratia.Domain.Constants;

namespace Selratia.RecipeCalculation.FormulationControls
{
    public class VolumeFormulationControl : UnitControl, ColibriFormulationControl
    {
        internal DevExpress.XtraEditors.TextEdit textEditVolume;
        private DevExpress.XtraEditors.LabelControl label1;
        internal DevExpress.XtraEditors.RadioGroup radioGroupScaleTo;
        internal DevExpress.XtraEditors.RadioGroup radioGroupShowPercentage;

        public static string VssId = "$Id$";

        private System.ComponentModel.Container components;
        private DevExpress.XtraEditors.LabelControl labelControlUnit;

        /// <summary>
        /// Stores the industry first because InitScaleRadioGroup reads the field to decide which
        /// modes to list. Calling this again replaces the items rather than adding to them.
        /// </summary>
        public void SetIndustryType(IndustryTypeSafe anIndustryTypeSafe)
        {
            this.industryType = anIndustryTypeSafe;

            InitScaleRadioGroup();
        }

        /// <summary>
        /// While this is Unknown, InitScaleRadioGroup clears the scale-to group and adds nothing.
        /// </summary>
        private IndustryTypeSafe industryType = IndustryTypeSafe.Unknown;

        public VolumeFormulationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the resource-supplied percentage items with the bool-valued pair that
        /// radioGroupShowPercentage_SelectedIndexChanged casts.
        /// </summary>
        private void VolumeFormulationControl_Load(object sender, EventArgs e)
        {
            InitShowPercentageRadioGroup();
        }

        private void InitShowPercentageRadioGroup()
        {
            var literals = Selratia.Localization.Abstractions.Literals.Instance;

            radioGroupShowPercentage.Properties.Items.Clear();

            radioGroupShowPercentage.Properties.Items.AddRange(
                new DevExpress.XtraEditors.Controls.RadioGroupItem[]
                    {
                        new DevExpress.XtraEditors.Controls.RadioGroupItem(false, literals.GetLiteral("ABSOLUTE")),
                        new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "%")
                    });
        }

        /// <summary>
        /// Each item's value is the mode's Enum and its caption is the volume-specific name, so the
        /// group's EditValue is the selected mode's enum.
        /// </summary>
        private void InitScaleRadioGroup()
        {
            System.Collections.Generic.List<DevExpress.XtraEditors.Controls.RadioGroupItem> radioGroupItems = new System.Collections.Generic.List<DevExpress.XtraEditors.Controls.RadioGroupItem>();

            if (IndustryTypeSafe.Unknown != this.industryType)
            {
                foreach (var weightMode in WeightMode.WeightModesForIndustry(this.industryType))
                {
                    radioGroupItems.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(weightMode.Enum, weightMode.VolumeDisplayName));
                }
            }

            radioGroupScaleTo.Properties.Items.Clear();

            radioGroupScaleTo.Properties.Items.AddRange(radioGroupItems.ToArray());
        }

        /// <summary>
        /// The cast relies on the items holding bool values as set on Load. True is the % item and
        /// disables the volume box; false is the absolute item and enables it.
        /// </summary>
        private void radioGroupShowPercentage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((bool)this.radioGroupShowPercentage.EditValue)
            {
                this.textEditVolume.Enabled = false;
            }
            else
            {
                this.textEditVolume.Enabled = true;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The radio-group items added here from resources are cleared and replaced by
        /// InitShowPercentageRadioGroup on Load and by InitScaleRadioGroup when the industry is
        /// set.
        /// </summary>
        private void InitializeComponent()
        {
            var controlResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(VolumeFormulationControl));
            this.textEditVolume = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.radioGroupScaleTo = new DevExpress.XtraEditors.RadioGroup();
            this.radioGroupShowPercentage = new DevExpress.XtraEditors.RadioGroup();
            this.labelControlUnit = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEditVolume.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupScaleTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupShowPercentage.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditVolume
            // 
            controlResourceManager.ApplyResources(this.textEditVolume, "textEditVolume");
            this.textEditVolume.Name = "textEditVolume";
            // 
            // textEditVolume.Properties
            // 
            this.textEditVolume.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditVolume.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // label1
            // 
            controlResourceManager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioGroupScaleTo
            // 
            controlResourceManager.ApplyResources(this.radioGroupScaleTo, "radioGroupScaleTo");
            this.radioGroupScaleTo.Name = "radioGroupScaleTo";
            // 
            // radioGroupScaleTo.Properties
            // 
            this.radioGroupScaleTo.Properties.Appearance.BackColor = ((System.Drawing.Color)(controlResourceManager.GetObject("radioGroupScaleTo.Properties.Appearance.BackColor")));
            this.radioGroupScaleTo.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupScaleTo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupScaleTo.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupScaleTo.Properties.Items"), controlResourceManager.GetString("radioGroupScaleTo.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupScaleTo.Properties.Items2"), controlResourceManager.GetString("radioGroupScaleTo.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupScaleTo.Properties.Items4"), controlResourceManager.GetString("radioGroupScaleTo.Properties.Items5"))});
            // 
            // radioGroupShowPercentage
            // 
            controlResourceManager.ApplyResources(this.radioGroupShowPercentage, "radioGroupShowPercentage");
            this.radioGroupShowPercentage.Name = "radioGroupShowPercentage";
            // 
            // radioGroupShowPercentage.Properties
            // 
            this.radioGroupShowPercentage.Properties.Appearance.BackColor = ((System.Drawing.Color)(controlResourceManager.GetObject("radioGroupShowPercentage.Properties.Appearance.BackColor")));
            this.radioGroupShowPercentage.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupShowPercentage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupShowPercentage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupShowPercentage.Properties.Items"), controlResourceManager.GetString("radioGroupShowPercentage.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(controlResourceManager.GetObject("radioGroupShowPercentage.Properties.Items2"), controlResourceManager.GetString("radioGroupShowPercentage.Properties.Items3"))});
            this.radioGroupShowPercentage.SelectedIndexChanged += new System.EventHandler(this.radioGroupShowPercentage_SelectedIndexChanged);
            // 
            // labelControlUnit
            // 
            controlResourceManager.ApplyResources(this.labelControlUnit, "labelControlUnit");
            this.labelControlUnit.Name = "labelControlUnit";
            // 
            // VolumeFormulationControl
            // 
            controlResourceManager.ApplyResources(this, "$this");
            this.Controls.Add(this.labelControlUnit);
            this.Controls.Add(this.radioGroupShowPercentage);
            this.Controls.Add(this.radioGroupScaleTo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textEditVolume);
            this.Name = "VolumeFormulationControl";
            this.Load += new System.EventHandler(this.VolumeFormulationControl_Load);
            this.Controls.SetChildIndex(this.textEditVolume, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.radioGroupScaleTo, 0);
            this.Controls.SetChildIndex(this.radioGroupShowPercentage, 0);
            this.Controls.SetChildIndex(this.labelControlUnit, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textEditVolume.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupScaleTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupShowPercentage.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
