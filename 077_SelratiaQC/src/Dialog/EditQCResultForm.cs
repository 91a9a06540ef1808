/*
 * Edits a QC result sequence's category, active flag and the memo of its physical sample. The
 * caller runs Init, which stores the job and sequence and fills the controls from them and from
 * the QC sample name list. okButton_Click then writes the edited values back, either to the
 * sequence itself or, for multi-standard jobs, to the sequence with the same number in the same
 * result. Choosing a category sets the active box from that name's active state.
 */
namespace Selratia.QC.Dialog
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Selratia.Biz.Interfaces;
	using Selratia.Biz.LocalSettings;
	using Selratia.BusinessObject;
	using Selratia.Controls.UI;
	using Selratia.Images;
	using Selratia.Localization.Abstractions;

	/// <summary>
	/// Dialog for editing the category, active state and comment of a QC result.
	/// </summary>
	public partial class EditQCResultForm : RootForm2
	{
		private IJob job;

		private IResultSequence resultSequence;
	
		public EditQCResultForm() : base()
		{
			InitializeComponent();
            
			Icon = ImageLoader.Instance.GetQualityControlIcon();

			// The handler is attached after InitializeComponent, so designer setup does not reach
			// it.
			this.categoryComboBoxEdit.SelectedIndexChanged += new EventHandler(this.categoryComboBoxEdit_SelectedIndexChanged);	
		}

		void categoryComboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Both checks are needed: with no name list the combo is hidden, and an empty
			// selection has no name to look up.
			if (ColibriStatus.GetAllQCSampleNames() != null && categoryComboBoxEdit.SelectedItem != null)
			{
				activeCheckEdit.Checked = ColibriStatus.IsQCSampleNameActive((string)categoryComboBoxEdit.SelectedItem);
			}
		}

		/// <summary>
		/// Init must run before OK is clicked, because okButton_Click reads both fields.
		/// </summary>
		public void Init(IJob job, IResultSequence resultSequence)
		{
			this.job = job;
			this.resultSequence = resultSequence;

			UpdateData();
		}

		private void UpdateData()
		{

			List<string> names = ColibriStatus.GetAllQCSampleNames();

			if (names == null) 
			{
				this.labelControl1.Visible = false;
				this.categoryComboBoxEdit.Visible = false;
			}
			else
			{
				this.categoryComboBoxEdit.Properties.Items.Clear();
				this.categoryComboBoxEdit.Properties.Items.AddRange(names);
			}

			// If setting the selection raises SelectedIndexChanged, the next line replaces the
			// handler's active state with the sequence's own flag.
			categoryComboBoxEdit.SelectedItem = resultSequence.Category;
			activeCheckEdit.Checked = resultSequence.IsActive;

			ISample s = resultSequence.GetPhysicalSample(false);

			textBoxComments.Text = s == null ? "" : s.Memo;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			string currentCategory = (string) categoryComboBoxEdit.SelectedItem;
			bool isActive = activeCheckEdit.Checked;
			string comment = textBoxComments.Text;

			// For multi-standard jobs the values go to the result's sequence with the same number,
			// as below for a single standard.
			if (job.MultiStandardSamples)
			{
				
				foreach(IResultSequence s in resultSequence.Result.GetResultSequence(true, null))
				{
					// Null entries are skipped. The break stops at the first sequence with a
					// matching number, and the return after the loop leaves resultSequence itself
					// untouched.
					if (s?.Sequence == resultSequence.Sequence)
					{
						s.Category = currentCategory;
						s.SetActive(isActive, false);

						if (s.PhysicalSample != null)
						{
							s.PhysicalSample.Memo = comment;
						}

						break;
					}
				}
				
				return;
			}

			resultSequence.Category = currentCategory;
			resultSequence.SetActive(isActive, false);

			ISample localSample = resultSequence.PhysicalSample;

			if (localSample != null)
			{
				localSample.Memo = comment;
			}
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
		}
	}
}
