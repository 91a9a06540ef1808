using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Localization.Abstractions;

namespace Selratia.Dispenser.UI
{
    /// <summary>
    /// Asks whether to dispense although the densities the machine holds for its canisters differ
    /// from the densities the colorant set gives the same ingredients. The user can continue, cancel,
    /// and choose not to be asked again (kept in the user settings).
    /// </summary>
    public class DensityMismatchForm : Controls.UI.RootForm2
    {
        /// <summary>
        /// Densities closer than this count as equal (rounding of stored values).
        /// </summary>
        private const double Tolerance = 0.0005;

        private static readonly Literals Lit = Literals.Instance;

        private readonly ListView listViewMismatches;
        private readonly CheckEdit checkEditIgnore;
        private readonly SimpleButton buttonContinue;
        private readonly SimpleButton buttonCancel;
        private readonly LabelControl labelText;

        public DensityMismatchForm()
        {
            Text = Lit.GetLiteral("DENSITY_MISMATCH");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(520, 330);

            labelText = new LabelControl { Location = new Point(12, 12), AutoSizeMode = LabelAutoSizeMode.None, Size = new Size(496, 32) };
            listViewMismatches = new ListView
            {
                View = View.Details, FullRowSelect = true, Location = new Point(12, 50), Size = new Size(496, 200),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            listViewMismatches.Columns.Add(Lit.GetLiteral("CODE"), 100);
            listViewMismatches.Columns.Add(Lit.GetLiteral("NAME"), 180);
            listViewMismatches.Columns.Add(Lit.GetLiteral("DISPENSER"), 100);
            listViewMismatches.Columns.Add(Lit.GetLiteral("COLORANT_SET"), 100);
            checkEditIgnore = new CheckEdit { Location = new Point(12, 260), Size = new Size(496, 20) };
            checkEditIgnore.Properties.Caption = Lit.GetLiteral("DO_NOT_SHOW_AGAIN");
            buttonContinue = new SimpleButton { Text = Lit.GetLiteral("CONTINUE"), DialogResult = DialogResult.OK, Location = new Point(332, 292), Size = new Size(85, 25) };
            buttonCancel = new SimpleButton { Text = Lit.GetLiteral("CANCEL"), DialogResult = DialogResult.Cancel, Location = new Point(423, 292), Size = new Size(85, 25) };
            Controls.AddRange(new Control[] { labelText, listViewMismatches, checkEditIgnore, buttonContinue, buttonCancel });
            AcceptButton = buttonContinue;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Whether the user chose to dispense without being asked about density mismatches.
        /// </summary>
        public static bool IgnoreMismatches
        {
            get => UserSettings.Instance.IgnoreDensityMismatch;
            set => UserSettings.Instance.IgnoreDensityMismatch = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IngredientMapping IngredientMapping { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<Canister> Canisters { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Form MainWindow { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DispenserName { get; set; }

        /// <summary>
        /// True when every canister whose code the colorant set maps has the density the colorant
        /// set gives it.
        /// </summary>
        public static bool CheckDensity(IngredientMapping ingredientMapping, IList<Canister> canisters)
        {
            return GetMismatches(ingredientMapping, canisters).Count == 0;
        }

        /// <summary>
        /// The canisters whose density differs from the colorant set's, each with that density.
        /// </summary>
        private static IList<KeyValuePair<Canister, double>> GetMismatches(IngredientMapping ingredientMapping, IList<Canister> canisters)
        {
            var mismatches = new List<KeyValuePair<Canister, double>>();
            if (ingredientMapping == null || canisters == null)
            {
                return mismatches;
            }
            foreach (var canister in canisters)
            {
                var code = canister.ComponentId ?? canister.Id;
                if (code == null || !ingredientMapping.IsValid(code))
                {
                    continue;
                }
                var density = ingredientMapping.GetDensity(code);
                if (Math.Abs(density - canister.Density) > Tolerance)
                {
                    mismatches.Add(new KeyValuePair<Canister, double>(canister, density));
                }
            }
            return mismatches;
        }

        /// <summary>
        /// Lists the mismatches and asks; true to dispense anyway. "Do not show again" is kept only
        /// when the user continues.
        /// </summary>
        public bool ShowIt()
        {
            labelText.Text = Lit.GetLiteral("DENSITY_MISMATCH_TEXT") + " " + DispenserName;
            listViewMismatches.Items.Clear();
            foreach (var mismatch in GetMismatches(IngredientMapping, Canisters))
            {
                var code = mismatch.Key.ComponentId ?? mismatch.Key.Id;
                var item = new ListViewItem(code);
                item.SubItems.Add(IngredientMapping.GetName(code));
                item.SubItems.Add(mismatch.Key.Density.ToString("0.###", CultureInfo.CurrentCulture));
                item.SubItems.Add(mismatch.Value.ToString("0.###", CultureInfo.CurrentCulture));
                listViewMismatches.Items.Add(item);
            }

            var ok = ShowDialog(MainWindow) == DialogResult.OK;
            if (ok && checkEditIgnore.Checked)
            {
                IgnoreMismatches = true;
            }
            return ok;
        }
    }
}
