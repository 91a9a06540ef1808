/*
 * Shows one header or footer block of a report inside a titled group, either as a text box or as a
 * picture, with a button that opens an editor dialog. Setting Text drives the display: the text is
 * also passed to helpers that derive an image and an image width from it, and the Image setter
 * switches which child control is visible. Image and ImageWidth return only what came back through
 * the dialog, tracked by the imageChanged and imageWidthChanged flags. Until then they return null
 * and 0, even while a picture is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Utils;
using C5.Windows.Utils;
using DevExpress.XtraEditors;

namespace Selratia.Report
{
	public partial class HeaderFooterBlockControl : XtraUserControl
	{
		private Biz.Datasets.ReportDS.FontRow fontRow;
		/// <summary>
		/// Set only after the editor dialog returns a non-null image; until then the Image getter
		/// returns null.
		/// </summary>
		private bool imageChanged;
		private decimal imageWidth;
		private bool imageWidthChanged;
		private MeasuringUnit measuringUnit;
		private Domain.Constants.REPORT_TEXT_POSITION reportTextPosition;

		public HeaderFooterBlockControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Copies the current state into the editor dialog and, on OK, writes the text, the font
		/// and any new image or positive width back. Text is assigned first, which resets Image and
		/// ImageWidth from the text, so the later image and width assignments win over the values
		/// derived from the text.
		/// </summary>
		private void simpleButtonEdit_Click(object sender, EventArgs e)
		{
			HeaderFooterBlockEditorForm editorForm = new HeaderFooterBlockEditorForm();
			editorForm.FontRow = fontRow;
			editorForm.Text = Text;
			editorForm.Title = Title;
			editorForm.Image = pictureEditImage.Image;
			editorForm.ImageWidth = imageWidth;
			editorForm.MeasuringUnit = measuringUnit;
			editorForm.ShowDialog();
			if (editorForm.DialogResult == DialogResult.OK)
			{
				Text = editorForm.Text;
				Font = editorForm.Font;
				textEditText.Font = ReportHelper.CreateFont(fontRow);
				if (editorForm.Image != null)
				{
					Image = editorForm.Image;
					imageChanged = true;
				}

				// A width of 0 or less keeps the width derived from the text and leaves
				// imageWidthChanged as it was.
				if (editorForm.ImageWidth > 0)
				{
					imageWidth = editorForm.ImageWidth;
					imageWidthChanged = true;
				}
			}
		}

		public override string Text
		{
			get => textEditText.Text;
			set
			{
				textEditText.Text = value;
				// Every text assignment derives the image and width again, and through the Image
				// setter also switches between the text box and the picture.
				Image = BusinessObject.ReportImpl.GetImageFromText(value);
				ImageWidth = ReportHelper.GetWidthFromText(value);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Title
		{
			get => groupControlTitle.Text;
			set => groupControlTitle.Text = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Biz.Datasets.ReportDS.FontRow FontRow
		{
			get => fontRow;
			set
			{
				fontRow = value;
				if (fontRow != null)
					textEditText.Font = ReportHelper.CreateFont(fontRow);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public decimal ImageWidth
		{
			get
			{
				if (imageWidthChanged)
					return imageWidth;
				return 0;
			}
			set => imageWidth = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Image
		{
			get
			{
				if (imageChanged)
					return pictureEditImage.Image;
				return null;
			}
			set
			{
				// A null image shows the text box; any other image hides the text box and shows
				// the picture.
				pictureEditImage.Image = value;
				if (value != null)
				{
					textEditText.Visible = false;
					pictureEditImage.Visible = true;
					pictureEditImage.Image = value;
					return;
				}

				textEditText.Visible = true;
				pictureEditImage.Visible = false;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MeasuringUnit MeasuringUnit
		{
			set => measuringUnit = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Domain.Constants.REPORT_TEXT_POSITION ReportTextPosition
		{
			get => reportTextPosition;
			set => reportTextPosition = value;
		}
	}
}
