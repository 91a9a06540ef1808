/*
 * Every property except Text forwards to the embedded editor control. A caller sets the values
 * before showing the dialog and reads them back from the control after OK. Because Text is
 * redefined to mean the block's text or token, the window caption is reached only through
 * base.Text, which the Title setter uses. The button captions come from Literals, and the two
 * buttons also act as AcceptButton and CancelButton, so Enter and Escape behave like OK and
 * Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C5.Windows.Utils;
using DevExpress.XtraEditors;
using Selratia.Localization.Abstractions;

namespace Selratia.Report
{
	/// <summary>
	/// Dialog around a HeaderFooterBlockEditorControl: edits one header or footer block (its text or
	/// token, font, image and image width). OK closes with DialogResult.OK; the caller then reads the
	/// values back.
	/// </summary>
	public class HeaderFooterBlockEditorForm : Selratia.Controls.UI.RootForm2
	{
		/// <summary>
		/// The only store of the edited values; the form keeps no copies of its own.
		/// </summary>
		private HeaderFooterBlockEditorControl headerFooterBlockEditorControl;
		private SimpleButton simpleButtonOK;
		private SimpleButton simpleButtonCancel;

		public HeaderFooterBlockEditorForm()
		{
			InitializeComponent();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Title
		{
			get => headerFooterBlockEditorControl.Title;
			set
			{
				headerFooterBlockEditorControl.Title = value;
				// Written through base.Text, because this.Text now goes to the block.
				base.Text = value;
			}
		}

		/// <summary>
		/// The block's text or token (the form's caption shows the title).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			// Before InitializeComponent has created the control, Text falls back to the form
			// caption instead of dereferencing null.
			get => headerFooterBlockEditorControl == null ? base.Text : headerFooterBlockEditorControl.Text;
			set
			{
				if (headerFooterBlockEditorControl == null)
					base.Text = value;
				else
					headerFooterBlockEditorControl.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Biz.Datasets.ReportDS.FontRow FontRow
		{
			get => headerFooterBlockEditorControl.FontRow;
			set => headerFooterBlockEditorControl.FontRow = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Image
		{
			get => headerFooterBlockEditorControl.Image;
			set => headerFooterBlockEditorControl.Image = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public decimal ImageWidth
		{
			get => headerFooterBlockEditorControl.ImageWidth;
			set => headerFooterBlockEditorControl.ImageWidth = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MeasuringUnit MeasuringUnit
		{
			get => headerFooterBlockEditorControl.MeasuringUnit;
			set => headerFooterBlockEditorControl.MeasuringUnit = value;
		}

		/// <summary>
		/// Closing with DialogResult.OK tells the caller to read the values back.
		/// </summary>
		private void simpleButtonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void simpleButtonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// The editor is anchored on all four sides, so it grows with the dialog. The buttons stay
		/// pinned bottom-right, with the 81-pixel gap between their x positions (272 and 353) kept
		/// as the dialog resizes.
		/// </summary>
		private void InitializeComponent()
		{
			this.headerFooterBlockEditorControl = new HeaderFooterBlockEditorControl();
			this.simpleButtonOK = new SimpleButton();
			this.simpleButtonCancel = new SimpleButton();
			this.SuspendLayout();
			this.headerFooterBlockEditorControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.headerFooterBlockEditorControl.Location = new Point(8, 8);
			this.headerFooterBlockEditorControl.Name = "headerFooterBlockEditorControl";
			this.headerFooterBlockEditorControl.Size = new Size(420, 250);
			this.simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.simpleButtonOK.Location = new Point(272, 268);
			this.simpleButtonOK.Name = "simpleButtonOK";
			this.simpleButtonOK.Text = Literals.Instance.GetLiteral("OK");
			this.simpleButtonOK.Click += new EventHandler(this.simpleButtonOK_Click);
			this.simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.simpleButtonCancel.Location = new Point(353, 268);
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Text = Literals.Instance.GetLiteral("CANCEL");
			this.simpleButtonCancel.Click += new EventHandler(this.simpleButtonCancel_Click);
			this.AcceptButton = this.simpleButtonOK;
			this.CancelButton = this.simpleButtonCancel;
			this.ClientSize = new Size(436, 300);
			this.Controls.Add(this.headerFooterBlockEditorControl);
			this.Controls.Add(this.simpleButtonOK);
			this.Controls.Add(this.simpleButtonCancel);
			this.Name = "HeaderFooterBlockEditorForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
