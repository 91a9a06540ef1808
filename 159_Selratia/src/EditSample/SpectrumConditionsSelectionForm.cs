/*
 * Shows the given spectrum condition names in a list so one can be picked. OK, Enter or a
 * double-click on a selected item stores the list's selected index in SelectedIndex and closes
 * with DialogResult.OK. Cancel resets SelectedIndex to -1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Localization.Abstractions;

namespace Selratia.EditSample
{
	/// <summary>
	/// Asks which of a sample's measurements to take, by the display names of their spectrum
	/// conditions (MeasurementControl, when the chosen backing sample holds more than one
	/// measurement). SelectedIndex is the index of the chosen name in the list given to the
	/// constructor, or -1 when the dialog is cancelled.
	/// </summary>
	public class SpectrumConditionsSelectionForm : Selratia.Controls.UI.RootForm2
	{
		private ListBoxControl listBoxControlConditions;
		private SimpleButton simpleButtonOK;
		private SimpleButton simpleButtonCancel;

		public SpectrumConditionsSelectionForm(List<string> conditionDisplayNames)
		{
			InitializeComponent();
			// Items are added in list order, so a list position equals the index in
			// conditionDisplayNames.
			foreach (var name in conditionDisplayNames)
			{
				listBoxControlConditions.Items.Add(name);
			}
			// Preselecting the first item lets OK return 0 without a click. An empty list keeps
			// index -1, which OK then returns with DialogResult.OK.
			if (listBoxControlConditions.Items.Count > 0)
			{
				listBoxControlConditions.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The index of the chosen spectrum conditions; -1 until the selection is confirmed with OK.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex { get; private set; } = -1;

		private void Confirm()
		{
			SelectedIndex = listBoxControlConditions.SelectedIndex;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void simpleButtonOK_Click(object sender, EventArgs e)
		{
			Confirm();
		}

		private void listBoxControlConditions_DoubleClick(object sender, EventArgs e)
		{
			// A double-click when no item is selected is ignored instead of confirming -1.
			if (listBoxControlConditions.SelectedIndex >= 0)
			{
				Confirm();
			}
		}

		private void simpleButtonCancel_Click(object sender, EventArgs e)
		{
			SelectedIndex = -1;
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void InitializeComponent()
		{
			this.listBoxControlConditions = new ListBoxControl();
			this.simpleButtonOK = new SimpleButton();
			this.simpleButtonCancel = new SimpleButton();
			this.SuspendLayout();
			this.listBoxControlConditions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBoxControlConditions.Location = new Point(8, 8);
			this.listBoxControlConditions.Name = "listBoxControlConditions";
			this.listBoxControlConditions.Size = new Size(320, 180);
			this.listBoxControlConditions.DoubleClick += new EventHandler(this.listBoxControlConditions_DoubleClick);
			this.simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.simpleButtonOK.Location = new Point(172, 198);
			this.simpleButtonOK.Name = "simpleButtonOK";
			this.simpleButtonOK.Text = Literals.Instance.GetLiteral("OK");
			this.simpleButtonOK.Click += new EventHandler(this.simpleButtonOK_Click);
			this.simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.simpleButtonCancel.Location = new Point(253, 198);
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Text = Literals.Instance.GetLiteral("CANCEL");
			this.simpleButtonCancel.Click += new EventHandler(this.simpleButtonCancel_Click);
			this.AcceptButton = this.simpleButtonOK;
			this.CancelButton = this.simpleButtonCancel;
			this.ClientSize = new Size(336, 230);
			this.Controls.Add(this.listBoxControlConditions);
			this.Controls.Add(this.simpleButtonOK);
			this.Controls.Add(this.simpleButtonCancel);
			this.Name = "SpectrumConditionsSelectionForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = LiteralsResx.SpectrumConditions;
			this.ResumeLayout(false);
		}
	}
}
