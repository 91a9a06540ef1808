/*
 * Builds a settings dialog whose edits are laid out in code, fills them from one configuration
 * object made in the constructor and writes them back into it on Save. AddText and AddSpin create
 * an edit and pass it to AddRow, which places it by the number of rows already added, so the order
 * of calls in the constructor is the order on screen. The buttons and the client size are set only
 * after every row exists, and the edits are filled after that. Save copies every edit back, calls
 * the object's Save and closes only when it reports success; Cancel closes without copying
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ExternalRecipe.Talmevia.Biz;
using Selratia.Controls.UI;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace ExternalRecipe.Talmevia.UI
{
    /// <summary>
    /// Edits the stored Talmevia external recipe configuration: the three SAP web service URLs and
    /// their credentials, the brinoZo web service, the target recipe folder, the limits and whether
    /// a QC job is saved. The fields are laid out in code, one labelled row each.
    /// </summary>
    public class ExternalRecipeTalmeviaConfigurationForm : RootForm2
    {
        /// <summary>
        /// Pixel sizes that all positions derive from: labels start at 12, edits at 12 + 220 = 232,
        /// and the form is 24 + 220 + 360 = 604 wide.
        /// </summary>
        private const int LabelWidth = 220;
        private const int EditWidth = 360;
        /// <summary>
        /// Row n has its top at 12 + n * 28, so the fourth row (n = 3) sits at 96.
        /// </summary>
        private const int RowHeight = 28;

        private readonly ExternalRecipeTalmeviaConfiguration configuration;
        /// <summary>
        /// The edits in the order added; its Count is the index of the next row and fixes where the
        /// buttons go, so every row must be added through AddRow before the buttons are placed.
        /// </summary>
        private readonly List<Control> rows = new List<Control>();

        private readonly TextEdit textEditUrlAnlegen;
        private readonly TextEdit textEditUrlAnsatz;
        private readonly TextEdit textEditUrlIstMengen;
        private readonly TextEdit textEditUsername;
        private readonly TextEdit textEditPassword;
        private readonly TextEdit textEditBrinozoUrl;
        private readonly TextEdit textEditBrinozoUsername;
        private readonly TextEdit textEditBrinozoPassword;
        private readonly TextEdit textEditRecipeSaveFolder;
        private readonly SpinEdit spinEditDeltaELimit;
        private readonly SpinEdit spinEditConcentrationUpperLimit;
        private readonly SpinEdit spinEditConcentrationLowerLimit;
        private readonly CheckEdit checkEditSaveQcJob;

        public ExternalRecipeTalmeviaConfigurationForm()
        {
            this.Name = "ExternalRecipeTalmeviaConfigurationForm";
            this.Text = "Talmevia";
            this.Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
            this.StartPosition = FormStartPosition.CenterParent;

            this.textEditUrlAnlegen = this.AddText("textEditUrlAnlegen", "RecipeWebServiceURLAnlegen");
            this.textEditUrlAnsatz = this.AddText("textEditUrlAnsatz", "RecipeWebServiceURLAnsatz");
            this.textEditUrlIstMengen = this.AddText("textEditUrlIstMengen", "RecipeWebServiceURLIstMengen");
            this.textEditUsername = this.AddText("textEditUsername", "RecipeWebServiceUsername");
            this.textEditPassword = this.AddText("textEditPassword", "RecipeWebServicePassword");
            // Only the display is masked; Text still holds the plain entry, and that is what Save
            // copies back.
            this.textEditPassword.Properties.UseSystemPasswordChar = true;
            this.textEditBrinozoUrl = this.AddText("textEditBrinozoUrl", "BrinozoUrl");
            this.textEditBrinozoUsername = this.AddText("textEditBrinozoUsername", "BrinozoUsername");
            this.textEditBrinozoPassword = this.AddText("textEditBrinozoPassword", "BrinozoPassword");
            this.textEditBrinozoPassword.Properties.UseSystemPasswordChar = true;
            this.textEditRecipeSaveFolder = this.AddText("textEditRecipeSaveFolder", "RecipeSaveFolder");
            this.spinEditDeltaELimit = this.AddSpin("spinEditDeltaELimit", "RecipeDeltaELimit");
            this.spinEditConcentrationUpperLimit = this.AddSpin("spinEditConcentrationUpperLimit", "RecipeConcentrationDeltaUpperLimit");
            this.spinEditConcentrationLowerLimit = this.AddSpin("spinEditConcentrationLowerLimit", "RecipeConcentrationDeltaLowerLimit");
            // The check box is built by hand but still goes through AddRow, giving 13 rows in all:
            // 9 text, 3 spin and this one.
            this.checkEditSaveQcJob = new CheckEdit { Name = "checkEditSaveQcJob" };
            this.checkEditSaveQcJob.Properties.Caption = "SaveQcJob";
            this.AddRow("SaveQcJob", this.checkEditSaveQcJob);

            // With 13 rows this is 12 + 13 * 28 + 12 = 388, one row height plus a 12-pixel gap
            // below the last row's top at 348.
            var top = 12 + this.rows.Count * RowHeight + 12;
            // Both buttons end at the edits' right edge, 12 + 220 + 360 = 592: Save spans 422 to
            // 502 and Cancel 512 to 592, with 10 pixels between them.
            var simpleButtonSave = new SimpleButton { Name = "simpleButtonSave", Text = LiteralsResx.SAVE, Left = 12 + LabelWidth + EditWidth - 170, Top = top, Width = 80 };
            var simpleButtonCancel = new SimpleButton { Name = "simpleButtonCancel", Text = LiteralsResx.CANCEL, Left = 12 + LabelWidth + EditWidth - 80, Top = top, Width = 80 };
            simpleButtonSave.Click += this.SimpleButtonSave_Click;
            simpleButtonCancel.Click += (s, e) => this.Close();
            this.Controls.Add(simpleButtonSave);
            this.Controls.Add(simpleButtonCancel);
            // The height 388 + 40 = 428 leaves room for the buttons; the width gives a 12-pixel
            // right margin matching the left one.
            this.ClientSize = new System.Drawing.Size(24 + LabelWidth + EditWidth, top + 40);

            // The form holds this instance for its whole life: filled from it now, written back
            // into it and saved by Save.
            this.configuration = new ExternalRecipeTalmeviaConfiguration();
            // The edits are filled only after layout, from the freshly created object, so the
            // dialog opens showing what that object holds.
            this.textEditUrlAnlegen.Text = this.configuration.RecipeWebServiceUrlAnlegen;
            this.textEditUrlAnsatz.Text = this.configuration.RecipeWebServiceUrlAnsatz;
            this.textEditUrlIstMengen.Text = this.configuration.RecipeWebServiceUrlIstMengen;
            this.textEditUsername.Text = this.configuration.RecipeWebServiceUsername;
            this.textEditPassword.Text = this.configuration.RecipeWebServicePasswordDecrypted;
            this.textEditBrinozoUrl.Text = this.configuration.BrinozoUrl;
            this.textEditBrinozoUsername.Text = this.configuration.BrinozoUsername;
            this.textEditBrinozoPassword.Text = this.configuration.BrinozoPasswordDecrypted;
            this.textEditRecipeSaveFolder.Text = this.configuration.RecipeSaveFolder;
            this.spinEditDeltaELimit.Value = this.configuration.RecipeDeltaELimit;
            this.spinEditConcentrationUpperLimit.Value = this.configuration.RecipeConcentrationDeltaUpperLimit;
            this.spinEditConcentrationLowerLimit.Value = this.configuration.RecipeConcentrationDeltaLowerLimit;
            this.checkEditSaveQcJob.Checked = this.configuration.SaveQcJob;
        }

        /// <summary>
        /// The caption becomes the label's text and the name is used both for the edit and, with
        /// "label" in front, for its label.
        /// </summary>
        private TextEdit AddText(string name, string caption)
        {
            var edit = new TextEdit { Name = name };
            this.AddRow(caption, edit);
            return edit;
        }

        /// <summary>
        /// Every spin edit gets the same range, -1000 to 1000 inclusive, whichever limit it holds.
        /// </summary>
        private SpinEdit AddSpin(string name, string caption)
        {
            var edit = new SpinEdit { Name = name };
            edit.Properties.MinValue = -1000m;
            edit.Properties.MaxValue = 1000m;
            this.AddRow(caption, edit);
            return edit;
        }

        /// <summary>
        /// The edit's Name must be set before this call, because the label's Name is built from it;
        /// the label sits 3 pixels lower than its edit.
        /// </summary>
        private void AddRow(string caption, Control edit)
        {
            var top = 12 + this.rows.Count * RowHeight;
            var label = new LabelControl { Name = "label" + edit.Name, Text = caption, Left = 12, Top = top + 3, Width = LabelWidth };
            edit.Left = 12 + LabelWidth;
            edit.Top = top;
            edit.Width = EditWidth;
            this.Controls.Add(label);
            this.Controls.Add(edit);
            // Adding the edit here, after computing top, is what moves the next row down by one
            // RowHeight.
            this.rows.Add(edit);
        }

        /// <summary>
        /// Writes every field back and saves; the form closes only after a successful save.
        /// </summary>
        private void SimpleButtonSave_Click(object sender, EventArgs e)
        {
            // All fields are copied before Save is tried, so after a failed save the object still
            // holds the edited values and a second click retries with them.
            this.configuration.RecipeWebServiceUrlAnlegen = this.textEditUrlAnlegen.Text;
            this.configuration.RecipeWebServiceUrlAnsatz = this.textEditUrlAnsatz.Text;
            this.configuration.RecipeWebServiceUrlIstMengen = this.textEditUrlIstMengen.Text;
            this.configuration.RecipeWebServiceUsername = this.textEditUsername.Text;
            this.configuration.RecipeWebServicePasswordDecrypted = this.textEditPassword.Text;
            this.configuration.BrinozoUrl = this.textEditBrinozoUrl.Text;
            this.configuration.BrinozoUsername = this.textEditBrinozoUsername.Text;
            this.configuration.BrinozoPasswordDecrypted = this.textEditBrinozoPassword.Text;
            this.configuration.RecipeSaveFolder = this.textEditRecipeSaveFolder.Text;
            this.configuration.RecipeDeltaELimit = this.spinEditDeltaELimit.Value;
            this.configuration.RecipeConcentrationDeltaUpperLimit = this.spinEditConcentrationUpperLimit.Value;
            this.configuration.RecipeConcentrationDeltaLowerLimit = this.spinEditConcentrationLowerLimit.Value;
            this.configuration.SaveQcJob = this.checkEditSaveQcJob.Checked;

            // On failure the form stays open with the entries as typed, so nothing the user
            // entered is lost.
            if (this.configuration.Save())
            {
                MessageBoxHelper.Instance.Information(LiteralsResx.DATA_SAVED);
                this.Close();
            }
            else
            {
                MessageBoxHelper.Instance.Error(LiteralsResx.ErrorDuringSaving);
            }
        }
    }
}
