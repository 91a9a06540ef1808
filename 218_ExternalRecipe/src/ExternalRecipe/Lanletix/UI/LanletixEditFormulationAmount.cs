using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ExternalRecipe.Lanletix.UI
{
    /// <summary>
    /// Asks for the amount of the first dosing step of an initial request. It shows the target and
    /// the actual total amount and proposes the default step; OK keeps the entered amount in
    /// DeltaFormulationAmount.
    /// </summary>
    public class LanletixEditFormulationAmount : XtraForm
    {
        private readonly SpinEdit spinEditDelta;

        public LanletixEditFormulationAmount(double sollGesamtMenge, double istGesamtMenge, double deltaFormulationAmount)
        {
            this.Text = "Lanletix";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(300, 140);

            var labelSoll = new Label { Left = 12, Top = 12, Width = 276, Name = "labelSoll", Text = "Soll: " + sollGesamtMenge.ToString("F3", CultureInfo.CurrentCulture) };
            var labelIst = new Label { Left = 12, Top = 36, Width = 276, Name = "labelIst", Text = "Ist: " + istGesamtMenge.ToString("F3", CultureInfo.CurrentCulture) };
            this.spinEditDelta = new SpinEdit { Left = 12, Top = 62, Width = 276, Name = "spinEditDelta" };
            this.spinEditDelta.Value = (decimal)deltaFormulationAmount;
            var buttonOk = new SimpleButton { Left = 132, Top = 100, Width = 75, Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK };
            var buttonCancel = new SimpleButton { Left = 213, Top = 100, Width = 75, Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.Controls.AddRange(new Control[] { labelSoll, labelIst, this.spinEditDelta, buttonOk, buttonCancel });
            this.DeltaFormulationAmount = deltaFormulationAmount;
            buttonOk.Click += (s, e) => this.DeltaFormulationAmount = (double)this.spinEditDelta.Value;
        }

        /// <summary>
        /// The amount of the dosing step; the proposal until OK takes the entered value.
        /// </summary>
        public double DeltaFormulationAmount { get; private set; }
    }
}
