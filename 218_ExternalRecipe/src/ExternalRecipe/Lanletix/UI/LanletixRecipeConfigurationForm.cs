/*
 * Shows one Lanletix recipe configuration in a settings dialog and writes the edited values back
 * to it. The constructor loads the configuration through CreateInstance and fills the text and
 * spin editors. The Load handler then passes the PVC and AC leftover data to the two leftover
 * controls. Save copies every editor back into the same object, builds new leftover objects from
 * the two controls and persists the result. Cancel only closes the dialog.
 */
using ExternalRecipe.Lanletix.Biz;
using Selratia.Controls.UI;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Images;

namespace ExternalRecipe.Lanletix.UI
{
    /// <summary>
    /// Dialog that edits a single ExternalRecipeLanletixConfiguration instance: file locations,
    /// template codes for the PVC and AC lines, the default step percentage and the leftover
    /// definitions. Changes reach the configuration only when Save is pressed.
    /// </summary>
    public class LanletixRecipeConfigurationForm : RootForm2
    {
        /// <summary>
        /// The single configuration object shared by the constructor, the Load handler and the Save
        /// handler. It is assigned once and never replaced.
        /// </summary>
        private readonly ExternalRecipeLanletixConfiguration externalRecipeLanletixConfiguration;
        private IContainer components;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit textEditFormulaLogicFileLocation;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit textEditColibriExportFileLocation;
        private DevExpress.XtraEditors.TextEdit textEditPvcTemplateIdWithoutLeftover;
        private DevExpress.XtraEditors.TextEdit textEditPvcTemplateIdWithLeftover;
        private DevExpress.XtraEditors.TextEdit textEditAcTemplateIdWithoutLeftover;
        private DevExpress.XtraEditors.TextEdit textEditAcTemplateIdWithLeftover;
        private DevExpress.XtraEditors.SpinEdit spinEditPercentage;
        private LeftoverDefinitionControl leftoverDefinitionControlPvc;
        private LeftoverDefinitionControl leftoverDefinitionControlAc;

        public LanletixRecipeConfigurationForm()
        {
            this.InitializeComponent();
            this.Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
            this.IconOptions.ShowIcon = false;
            // The editors are created by InitializeComponent, so the configuration can be copied
            // into them only after that call.
            this.externalRecipeLanletixConfiguration = ExternalRecipeLanletixConfiguration.CreateInstance();
            this.textEditFormulaLogicFileLocation.Text = this.externalRecipeLanletixConfiguration.RecipeReadFileLocation;
            this.textEditColibriExportFileLocation.Text = this.externalRecipeLanletixConfiguration.RecipeWriteFileLocation;
            this.textEditPvcTemplateIdWithoutLeftover.Text = this.externalRecipeLanletixConfiguration.RecipeNeufarbenPvcTemplateCode;
            this.textEditPvcTemplateIdWithLeftover.Text = this.externalRecipeLanletixConfiguration.RecipeRestfarbenPvcTemplateCode;
            this.textEditAcTemplateIdWithoutLeftover.Text = this.externalRecipeLanletixConfiguration.RecipeNeufarbenAcTemplateCode;
            this.textEditAcTemplateIdWithLeftover.Text = this.externalRecipeLanletixConfiguration.RecipeRestfarbenAcTemplateCode;
            // The spin edit shows the integer form of the percentage. Save writes it back through
            // the string property RecipeDefaultStepPercentage.
            this.spinEditPercentage.Value = this.externalRecipeLanletixConfiguration.RecipeDefaultStepPercentageAsInt;
        }

        /// <summary>
        /// Runs on the form's Load event, which InitializeComponent wires, so it runs after the
        /// constructor has loaded the configuration. The prefixes end in a space, so the control
        /// can put its own group text straight after them.
        /// </summary>
        private void lanletixRecipeConfigurationForm_Load(object sender, EventArgs e)
        {
            this.leftoverDefinitionControlPvc.PreGroupText = "PVC ";
            this.leftoverDefinitionControlPvc.LeftoverDefinitions = this.externalRecipeLanletixConfiguration.LanletixPvcLeftover.LeftoverDefinitions;
            // The leftover control gets the with-leftover template code as it was loaded. Edits in
            // the matching text box are not passed on before Save.
            this.leftoverDefinitionControlPvc.LeftoverTemplateCode = this.externalRecipeLanletixConfiguration.RecipeRestfarbenPvcTemplateCode;
            this.leftoverDefinitionControlAc.PreGroupText = "AC ";
            this.leftoverDefinitionControlAc.LeftoverDefinitions = this.externalRecipeLanletixConfiguration.LanletixAcLeftover.LeftoverDefinitions;
            this.leftoverDefinitionControlAc.LeftoverTemplateCode = this.externalRecipeLanletixConfiguration.RecipeRestfarbenAcTemplateCode;
        }

        /// <summary>
        /// Closes without copying anything, so edits in the editors never reach the configuration
        /// object.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, EventArgs e) => this.Close();

        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            this.externalRecipeLanletixConfiguration.RecipeReadFileLocation = this.textEditFormulaLogicFileLocation.Text;
            this.externalRecipeLanletixConfiguration.RecipeWriteFileLocation = this.textEditColibriExportFileLocation.Text;
            this.externalRecipeLanletixConfiguration.RecipeNeufarbenPvcTemplateCode = this.textEditPvcTemplateIdWithoutLeftover.Text;
            this.externalRecipeLanletixConfiguration.RecipeRestfarbenPvcTemplateCode = this.textEditPvcTemplateIdWithLeftover.Text;
            this.externalRecipeLanletixConfiguration.RecipeNeufarbenAcTemplateCode = this.textEditAcTemplateIdWithoutLeftover.Text;
            this.externalRecipeLanletixConfiguration.RecipeRestfarbenAcTemplateCode = this.textEditAcTemplateIdWithLeftover.Text;
            // The cast drops any fraction. IsFloatValue is false and MaxValue is 100, so a value
            // of 25 becomes the string "25" in any culture.
            int percentage = (int)this.spinEditPercentage.Value;
            this.externalRecipeLanletixConfiguration.RecipeDefaultStepPercentage = percentage.ToString(CultureInfo.InvariantCulture);
            ExternalRecipeLanletixConfiguration configuration1 = this.externalRecipeLanletixConfiguration;
            // Fresh leftover objects replace the loaded ones. The colorant set oid and the
            // definitions are both read back from the control.
            LanletixColorantSetLeftoverDefintions colorantSetLeftoverDefintions1 = new LanletixColorantSetLeftoverDefintions();
            colorantSetLeftoverDefintions1.ColorantSetOid = this.leftoverDefinitionControlPvc.ColorantSetOid;
            colorantSetLeftoverDefintions1.LeftoverDefinitions = this.leftoverDefinitionControlPvc.LeftoverDefinitions;
            configuration1.LanletixPvcLeftover = colorantSetLeftoverDefintions1;
            ExternalRecipeLanletixConfiguration configuration2 = this.externalRecipeLanletixConfiguration;
            LanletixColorantSetLeftoverDefintions colorantSetLeftoverDefintions2 = new LanletixColorantSetLeftoverDefintions();
            colorantSetLeftoverDefintions2.ColorantSetOid = this.leftoverDefinitionControlAc.ColorantSetOid;
            colorantSetLeftoverDefintions2.LeftoverDefinitions = this.leftoverDefinitionControlAc.LeftoverDefinitions;
            configuration2.LanletixAcLeftover = colorantSetLeftoverDefintions2;
            // The configuration object has already been changed at this point. If Save returns
            // false, the error box appears and the dialog stays open, so the user can retry with
            // the same values.
            if (this.externalRecipeLanletixConfiguration.Save())
            {
                MessageBoxHelper.Instance.Information(LiteralsResx.DATA_SAVED);
                this.Close();
            }
            else
                MessageBoxHelper.Instance.Error(LiteralsResx.ERROR);
        }

        /// <summary>
        /// Disposes the designer component container, if one exists, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Texts, positions and sizes come from the form's resources
        /// through ApplyResources. The BeginInit and EndInit calls around the editor properties,
        /// and the SuspendLayout and ResumeLayout pair, group the property changes so each editor
        /// applies them together.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LanletixRecipeConfigurationForm));
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditFormulaLogicFileLocation = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.textEditColibriExportFileLocation = new DevExpress.XtraEditors.TextEdit();
            this.textEditPvcTemplateIdWithoutLeftover = new DevExpress.XtraEditors.TextEdit();
            this.textEditPvcTemplateIdWithLeftover = new DevExpress.XtraEditors.TextEdit();
            this.textEditAcTemplateIdWithoutLeftover = new DevExpress.XtraEditors.TextEdit();
            this.textEditAcTemplateIdWithLeftover = new DevExpress.XtraEditors.TextEdit();
            this.spinEditPercentage = new DevExpress.XtraEditors.SpinEdit();
            this.leftoverDefinitionControlPvc = new ExternalRecipe.Lanletix.UI.LeftoverDefinitionControl();
            this.leftoverDefinitionControlAc = new ExternalRecipe.Lanletix.UI.LeftoverDefinitionControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFormulaLogicFileLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditColibriExportFileLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPvcTemplateIdWithoutLeftover.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPvcTemplateIdWithLeftover.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAcTemplateIdWithoutLeftover.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAcTemplateIdWithLeftover.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPercentage.Properties)).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.simpleButtonSave, "simpleButtonSave");
            this.simpleButtonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonSave_Click);
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            resources.ApplyResources(this.textEditFormulaLogicFileLocation, "textEditFormulaLogicFileLocation");
            this.textEditFormulaLogicFileLocation.Name = "textEditFormulaLogicFileLocation";
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            resources.ApplyResources(this.textEditColibriExportFileLocation, "textEditColibriExportFileLocation");
            this.textEditColibriExportFileLocation.Name = "textEditColibriExportFileLocation";
            resources.ApplyResources(this.textEditPvcTemplateIdWithoutLeftover, "textEditPvcTemplateIdWithoutLeftover");
            this.textEditPvcTemplateIdWithoutLeftover.Name = "textEditPvcTemplateIdWithoutLeftover";
            resources.ApplyResources(this.textEditPvcTemplateIdWithLeftover, "textEditPvcTemplateIdWithLeftover");
            this.textEditPvcTemplateIdWithLeftover.Name = "textEditPvcTemplateIdWithLeftover";
            resources.ApplyResources(this.textEditAcTemplateIdWithoutLeftover, "textEditAcTemplateIdWithoutLeftover");
            this.textEditAcTemplateIdWithoutLeftover.Name = "textEditAcTemplateIdWithoutLeftover";
            resources.ApplyResources(this.textEditAcTemplateIdWithLeftover, "textEditAcTemplateIdWithLeftover");
            this.textEditAcTemplateIdWithLeftover.Name = "textEditAcTemplateIdWithLeftover";
            resources.ApplyResources(this.spinEditPercentage, "spinEditPercentage");
            this.spinEditPercentage.Name = "spinEditPercentage";
            this.spinEditPercentage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditPercentage.Properties.Buttons"))))});
            this.spinEditPercentage.Properties.IsFloatValue = false;
            this.spinEditPercentage.Properties.Mask.EditMask = resources.GetString("spinEditPercentage.Properties.Mask.EditMask");
            this.spinEditPercentage.Properties.MaxLength = 2;
            this.spinEditPercentage.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            resources.ApplyResources(this.leftoverDefinitionControlPvc, "leftoverDefinitionControlPvc");
            this.leftoverDefinitionControlPvc.Name = "leftoverDefinitionControlPvc";
            resources.ApplyResources(this.leftoverDefinitionControlAc, "leftoverDefinitionControlAc");
            this.leftoverDefinitionControlAc.Name = "leftoverDefinitionControlAc";
            this.AcceptButton = this.simpleButtonSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.leftoverDefinitionControlAc);
            this.Controls.Add(this.leftoverDefinitionControlPvc);
            this.Controls.Add(this.spinEditPercentage);
            this.Controls.Add(this.textEditAcTemplateIdWithLeftover);
            this.Controls.Add(this.textEditAcTemplateIdWithoutLeftover);
            this.Controls.Add(this.textEditPvcTemplateIdWithLeftover);
            this.Controls.Add(this.textEditPvcTemplateIdWithoutLeftover);
            this.Controls.Add(this.textEditColibriExportFileLocation);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.textEditFormulaLogicFileLocation);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonSave);
            this.Name = "LanletixRecipeConfigurationForm";
            this.Load += new System.EventHandler(this.lanletixRecipeConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditFormulaLogicFileLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditColibriExportFileLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPvcTemplateIdWithoutLeftover.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPvcTemplateIdWithLeftover.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAcTemplateIdWithoutLeftover.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAcTemplateIdWithLeftover.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPercentage.Properties)).EndInit();
            base.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
