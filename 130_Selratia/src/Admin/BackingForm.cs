/*
 * Builds a fixed dialog in code that lists backings by name and, on confirmation, loads the chosen
 * one through the Backings layer. On Load, FillList fetches the calibration backings and stores
 * their OIDs in backingOids, in the same order as the list items. TakeSelection later uses the
 * list's selected index to pick an OID and fetch that backing again. The OK button, Enter and a
 * double-click all go through TakeSelection; Cancel and Escape do not, so SelectedBacking stays
 * null unless a selection was taken.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    /// <summary>
    /// Lets the user pick the substrate (backing) of the calibration samples among the stored
    /// calibration backings and ordinary backings. On OK the chosen backing is loaded whole (with
    /// its spectra, whose conditions the editor checks) into <see cref="SelectedBacking"/>.
    /// </summary>
    public class BackingForm : XtraForm
    {
        private readonly ListBoxControl listBoxBackings;
        private readonly SimpleButton buttonOk;
        private readonly SimpleButton buttonCancel;
        /// <summary>
        /// OIDs of the listed backings in list order, so the list's selected index also indexes
        /// this list; FillList always rebuilds both together.
        /// </summary>
        private readonly List<Guid> backingOids = new List<Guid>();

        public BackingForm()
        {
            listBoxBackings = new ListBoxControl { Name = "listBoxBackings", Location = new Point(12, 12), Size = new Size(300, 220) };
            // A double-click sets the result to OK and closes, like the OK button, but only when
            // an item is selected.
            listBoxBackings.DoubleClick += (s, e) => { if (listBoxBackings.SelectedIndex >= 0) { TakeSelection(); DialogResult = DialogResult.OK; } };
            buttonOk = new SimpleButton { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 242), Size = new Size(75, 23) };
            buttonCancel = new SimpleButton { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 242), Size = new Size(75, 23) };
            buttonOk.Click += (s, e) =>
            {
                // Without a selection the dialog stays open.
                if (listBoxBackings.SelectedIndex < 0)
                {
                    // Resetting DialogResult cancels the close that the button's own
                    // DialogResult.OK would otherwise cause.
                    DialogResult = DialogResult.None;
                    return;
                }
                TakeSelection();
            };
            Controls.Add(listBoxBackings);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size(324, 277);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Substrate";
            // The list is filled on Load rather than in the constructor, so the data layer is only
            // queried once the form is shown.
            Load += (s, e) => FillList();
        }

        /// <summary>The backing chosen on OK; null until then.</summary>
        public SampleBO SelectedBacking { get; private set; }

        private void FillList()
        {
            listBoxBackings.Items.Clear();
            backingOids.Clear();
            SampleBO backings;
            using (Backings backingsLayer = new Backings())
            {
                // The Backings layer is disposed right after the query, and the loop below reads
                // only the returned SampleBO.
                backings = backingsLayer.GetCalibrationBackings();
            }
            foreach (SampleDS.SampleRow row in backings.Sample)
            {
                backingOids.Add(row.Sample_OID);
                listBoxBackings.Items.Add(row.Name);
            }
            // Preselecting the first item lets OK or Enter work without a click; with an empty
            // list nothing is selected and OK keeps the dialog open.
            if (backingOids.Count > 0)
            {
                listBoxBackings.SelectedIndex = 0;
            }
        }

        private void TakeSelection()
        {
            using (Backings backingsLayer = new Backings())
            {
                // Fetches the backing again by its OID instead of reusing the list row, and wraps
                // it in a new SampleBO; each call replaces SelectedBacking.
                SelectedBacking = new SampleBO(backingsLayer.GetBacking(backingOids[listBoxBackings.SelectedIndex]));
            }
        }
    }
}
