/*
 * Editor panel for one header or footer block, where radio-style check boxes choose among a date,
 * ID, name or page-info placeholder, free text, an image, or nothing. Text converts between these
 * choices and placeholder strings in both directions. Image and ImageWidth return values only
 * while the image choice is checked, and the font button edits the FontRow. The image width is
 * stored in hundredths of an inch while the spin editor shows it in the current measuring unit.
 * The spin editor's change handler converts back, so setting the spin value also updates the
 * stored width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Localization.Abstractions;
using Selratia.Utils;
using C5.Windows.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Report
{
	public partial class HeaderFooterBlockEditorControl : ScrollableDockControl
	{
		private Biz.Datasets.ReportDS.FontRow fontRow;
		/// <summary>
		/// Kept in hundredths of an inch; the spin editor's value-changed handler keeps it in step.
		/// </summary>
		private decimal imageWidth;
		private MeasuringUnit measuringUnit;

		public HeaderFooterBlockEditorControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Opens the font dialog and takes its FontRow back whatever the dialog result, then
		/// refreshes the summary text and the text box's preview font.
		/// </summary>
		private void buttonEditFont_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			FontConfigurationForm fontConfigurationForm = new FontConfigurationForm();
			fontConfigurationForm.FontRow = fontRow;
			fontConfigurationForm.ShowDialog();
			fontRow = fontConfigurationForm.FontRow;
			buttonEditFont.Text = ReportHelper.GetFontSummary(fontRow);
			textEditText.Font = ReportHelper.CreateFont(fontRow);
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
				{
					buttonEditFont.Text = ReportHelper.GetFontSummary(fontRow);
					textEditText.Font = ReportHelper.CreateFont(fontRow);
				}
			}
		}

		public override string Text
		{
			// Checks the choices in a fixed order and returns the first one that is checked. The
			// image choice returns an empty string because the picture is passed through Image
			// instead.
			get
			{
				if (checkEditDate.Checked)
					return "<Date,dd.MM.yyyy>";
				if (checkEditID.Checked)
					return "<ID>";
				if (checkEditImage.Checked)
					return string.Empty;
				if (checkEditName.Checked)
					return "<Name>";
				if (checkEditPageInfo.Checked)
					return "<page/pages>";
				if (checkEditText.Checked)
					return textEditText.Text;
				return string.Empty;
			}
			set
			{
				// Compares the whole string with each placeholder and checks the matching box. Any
				// text starting with "<image" selects the image choice, other non-empty text
				// selects free text, and an empty string selects none. For example, "<ID>" checks
				// the ID box and "Total" checks the text box.
				textEditText.Text = value;
				if (textEditText.Text == "<Date,dd.MM.yyyy>")
				{
					checkEditDate.Checked = true;
					return;
				}

				if (textEditText.Text == "<ID>")
				{
					checkEditID.Checked = true;
					return;
				}

				if (textEditText.Text == "<Name>")
				{
					checkEditName.Checked = true;
					return;
				}

				if (textEditText.Text == "<page/pages>")
				{
					checkEditPageInfo.Checked = true;
					return;
				}

				if (textEditText.Text.StartsWith("<image"))
				{
					checkEditImage.Checked = true;
					return;
				}

				if (!string.IsNullOrEmpty(textEditText.Text))
				{
					checkEditText.Checked = true;
					return;
				}

				checkEditNone.Checked = true;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public decimal ImageWidth
		{
			get
			{
				if (checkEditImage.Checked)
					return imageWidth;
				return 0;
			}
			set
			{
				// Zero or negative widths are ignored, so the previous width and spin value stay.
				if (value > 0)
				{
					imageWidth = value;
					spinEditImageWidth.Value = MeasuringUnit.HundrethInchToMeasuringUnit(value);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Image
		{
			get
			{
				if (checkEditImage.Checked)
					return pictureEditImage.Image;
				return null;
			}
			set
			{
				// A null image clears the picture but leaves the current choice unchanged.
				pictureEditImage.Image = value;
				if (value != null)
					checkEditImage.Checked = true;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MeasuringUnit MeasuringUnit
		{
			// Falls back to millimetres when read with no unit set.
			get => measuringUnit ?? (measuringUnit = MeasuringUnit.MILLIMETER);
			set
			{
				measuringUnit = value;
				labelControlImageWidth.Text = Literals.Instance.GetLiteral("WIDTH") + " [" +
				                              MeasuringUnit?.ToString() + "]";
				// Runs after the field is set, so the stored width is shown again in the new unit.
				spinEditImageWidth.Value = MeasuringUnit.HundrethInchToMeasuringUnit(imageWidth);
			}
		}

		private void TitleConfigurationControl_Load(object sender, EventArgs e)
		{
			if (fontRow != null) buttonEditFont.Text = ReportHelper.GetFontSummary(fontRow);
		}

	#region CheckChanged

		private void checkEditName_CheckedChanged(object sender, EventArgs e)
		{
			CheckChanged();
		}

		private void checkEditID_CheckedChanged(object sender, EventArgs e)
		{
			CheckChanged();
		}

		private void checkEditPageInfo_CheckedChanged(object sender, EventArgs e)
		{
			CheckChanged();
		}

		private void checkEditDate_CheckedChanged(object sender, EventArgs e)
		{
			CheckChanged();
		}

		private void checkEditImage_CheckedChanged(object sender, EventArgs e)
		{
			CheckChanged();
		}

		#endregion

		#region Private Methods
		
		/// <summary>
		/// Enables the text box only for the free-text choice, and the picture and load button only
		/// for the image choice.
		/// </summary>
		private void CheckChanged()
		{
			textEditText.Enabled = checkEditText.Checked;
			pictureEditImage.Enabled = checkEditImage.Checked;
			simpleButtonImage.Enabled = checkEditImage.Checked;
		}

		#endregion

		private void simpleButtonImage_Click(object sender, EventArgs e)
		{
			OpenFileDialog openDialog = new OpenFileDialog
			{
				Title = Literals.Instance.GetLiteral("GET_REPORT_LOGO"),
				Filter = Literals.Instance.GetLiteral("LOAD_IMAGE_FILEMASK")
			};
			if (openDialog.ShowDialog() == DialogResult.OK &&
			    openDialog.FileName != null)
			{
				// Reads the whole file into memory before decoding it. The spin editor is then
				// seeded with the pixel width taken as hundredths of an inch, which in turn
				// updates imageWidth through the change handler.
				Image img = Image.FromStream(new MemoryStream(File.ReadAllBytes(openDialog.FileName)));
				pictureEditImage.Image = img;
				spinEditImageWidth.Value = MeasuringUnit.HundrethInchToMeasuringUnit(img.Width);
			}
		}

		private void spinEditImageWidth_EditValueChanged(object sender, EventArgs e)
		{
			imageWidth = MeasuringUnit.MeasuringUnitToHundrethInch(spinEditImageWidth.Value);
		}
	}
}
