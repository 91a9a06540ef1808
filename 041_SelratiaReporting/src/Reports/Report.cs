/*
 * Builds a DevExpress report page from the settings held in a ReportImpl: margins, paper format, a
 * page header and a page footer that each carry left, center and right slots, and a detail band
 * that lays out the Blocks list. Subclasses fill Blocks and override ReportID and ReportName
 * before calling CreateReport. CreateReport sets the page size first, because the header, footer
 * and block layout all read PageWidth and Margins through ReportContentWidth. Each slot's text has
 * its placeholders replaced and then becomes a page-number control, a picture box when ReportImpl
 * finds an image for it, or a label. The color properties read from and write to the ReportImpl.
 */
using DevExpress.Drawing;
using DevExpress.XtraReports.UI;
using System;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Utils;
using Selratia.Domain.Constants;
using Selratia.Biz.Recipe;
using Selratia.BusinessObject;

namespace Selratia.Reporting.Reports
{

	public abstract class Report : XtraReport
	{

		/// <summary>
		/// GetHeaderFooterText, GetHeaderFooterFont, DefaultFont and the color properties read this
		/// field directly. They need it to be set by the public constructor, by the ReportImpl
		/// setter, or by an earlier read of the ReportImpl getter.
		/// </summary>
		private ReportImpl reportImpl;

		private PageHeaderBand pageHeader;
		private PageFooterBand pageFooter;
		public DetailBand detailBand;

		/// <summary>
		/// Returns the raw slot text with its placeholders still in place; CreateXrControl replaces
		/// them through ReplaceTextPlaceholder.
		/// </summary>
		public string GetHeaderFooterText(REPORT_TEXT_POSITION position)
		{
			return reportImpl.GetHeaderFooterBlockImpl(position).Text;
		}

		public Font GetHeaderFooterFont(REPORT_TEXT_POSITION position)
		{
			return ReportHelper.CreateFont(reportImpl.GetHeaderFooterBlockImpl(position).FontRow);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color HeaderForegroundColor
		{
			get { return reportImpl.HeaderForeground; }
			set { reportImpl.HeaderForeground = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color HeaderBackgroundColor
		{
			get
			{
				var headerBackground = reportImpl.HeaderBackground;
				// Pure white (R, G and B all 255, alpha not checked) is reported as Transparent,
				// so the background panel and slot controls paint nothing. For example,
				// (255,255,255) gives Transparent, while (255,255,254) is returned unchanged.
				return headerBackground.R == 255 && headerBackground.G == 255 & headerBackground.B == 255 ? Color.Transparent : headerBackground;
			}
			set { reportImpl.HeaderBackground = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color FooterForegroundColor
		{
			get { return reportImpl.FooterForeground; }
			set { reportImpl.FooterForeground = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color FooterBackgroundColor
		{
			get
			{
				var footerBackground = reportImpl.FooterBackground;
				// Pure white maps to Transparent here too, as for the header.
				return footerBackground.R == 255 && footerBackground.G == 255 & footerBackground.B == 255 ? Color.Transparent : footerBackground;
			}
			set { reportImpl.FooterBackground = value; }
		}

		/// <summary>
		/// Subclasses fill this list before CreateReport, which places the blocks in list order.
		/// </summary>
		private List<Block> blocks = new List<Block>();

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Block> Blocks
		{
			get { return blocks; }
			set { blocks = value; }
		}

		public bool GroupByBuildingBlock
		{
			get { return reportImpl.GroupByBuildingBlock; }
		}

		public Report(ReportImpl reportImpl)
		{
			this.reportImpl = reportImpl;
		}

        protected Report()
        {

        }

        public Font DefaultFont { get { return ReportHelper.CreateFont(reportImpl.DefaultFontRow); } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReportImpl ReportImpl
		{
			// Creates a default ReportImpl on first read when none was set, so code that reads
			// through this property never gets null.
			get { return reportImpl ?? (reportImpl = new ReportImpl()); }
			set { reportImpl = value; }
		}

		/// <summary>
		/// Empty by default; its value replaces the &lt;ID&gt; placeholder in header and footer
		/// texts.
		/// </summary>
		public virtual string ReportID { get { return ""; } }

		public virtual string ReportName { get { return ""; } }

		public virtual void CreateReport()
		{
			// Page setup has to come before CreateHeader and CreateFooter, because both size and
			// place their controls from ReportContentWidth.
			Margins = new DXMargins(
				(float)ReportImpl.MarginLeft,
				(float)ReportImpl.MarginRight,
				(float)ReportImpl.MarginTop,
				(float)ReportImpl.MarginBottom
			);

			// The settings' width and height are truncated to int, and the returned format
			// supplies the paper kind, orientation and page size.
			var paperFormat = C5.Utils.PaperFormat.GetPaperFormat(
				(int)ReportImpl.Width,
				(int)ReportImpl.Height
	 		);

			PaperKind = paperFormat.Kind;
			Landscape = paperFormat.Landscape;
			Dpi = 100;
			PageWidth = paperFormat.Width;
			PageHeight = paperFormat.Height;
			ReportUnit = ReportUnit.TenthsOfAMillimeter;

			CreateHeader();
			CreateFooter();

			detailBand = new DetailBand();
			var y = 0;
			var x = 0;
			// Blocks flow left to right in rows set a fixed 30 units apart, whatever the block
			// height. Width is read only after CreateSubreport has run. A block that is first in
			// its row stays at x 0 even when it is too wide. Example with a 1900 content width and
			// 900-wide blocks that have two columns: the first goes at (0,0) and x becomes 910;
			// the second fits (1900-1810=90) and goes at (910,0), so x becomes 1820; the third
			// overflows and goes at (0,30).
			foreach (var block in Blocks)
			{
				block.CreateSubreport();

				if (x != 0 &&
					(PageWidth - Margins.Left - Margins.Right) -
					(x + block.Width) < 0)
				{
					x = 0;
					y += 30;
				}

				block.Location = new Point(x, y);

				// The row stays open only for a block that has subreports, more than one column
				// and fits. Otherwise the next block starts a new row.
				if (block.Subreports.Count > 0 && block.Columns > 1 &&
					(PageWidth - Margins.Left - Margins.Right) -
					(x + block.Width) >= 0)
				{
					x += block.Width + 10;
				}
				else
				{
					x = 0;
					y += 30;
				}
				detailBand.Controls.Add(block);
			}

			// The header and footer bands were built earlier in this method, so both fields are
			// set by now.
			Bands.AddRange(new Band[] { detailBand, pageHeader, pageFooter });
		}

		public int ReportContentWidth
		{
			// PageWidth minus both margins, rounded. For example, 2100 - (100 + 100) gives 1900.
			get { return PageWidth - (int)Math.Round((Margins.Left + Margins.Right)); }
		}

		/// <summary>
		/// Lays the three header slots along y 0 and makes the band as tall as the tallest slot. A
		/// full-width background panel goes behind them.
		/// </summary>
		private void CreateHeader()
		{
			pageHeader = new PageHeaderBand();

			var left = CreateXrControl(REPORT_TEXT_POSITION.HEADER_LEFT);

			left.Location = new Point(0, 0);

			var heightMax = left.Height;

			var middle = CreateXrControl(REPORT_TEXT_POSITION.HEADER_CENTER);
			// Centers the slot in the content width. For example, a 400-wide control in a 1900
			// width gets x = 950 - 200 = 750.
			middle.Location = new Point(ReportContentWidth / 2 - middle.Width / 2, 0);
			if (middle.Height > heightMax)
				heightMax = middle.Height;

			var right = CreateXrControl(REPORT_TEXT_POSITION.HEADER_RIGHT);
			right.Location = new Point(ReportContentWidth - right.Width, 0);
			if (right.Height > heightMax)
				heightMax = right.Height;

			pageHeader.Height = heightMax;

			var backgroundPanel = new XRPanel();
			backgroundPanel.Height = heightMax;
			backgroundPanel.Width = ReportContentWidth;
			backgroundPanel.BackColor = HeaderBackgroundColor;

			pageHeader.Controls.AddRange(new XRControl[] { backgroundPanel, left, middle, right });

			// The line sits just below the tallest slot, and the band grows by the line's 5 units.
			if (ReportImpl.HeaderSeparationLine)
			{
				var headerLine = new XRLine();
				headerLine.Width = ReportContentWidth;
				headerLine.Location = new Point(0, heightMax);
				headerLine.Height = 5;
				pageHeader.Controls.Add(headerLine);
				pageHeader.Height += 5;
			}

			// Picture boxes are sent back first and the panel last. The panel ends up lowest, with
			// images above it and labels or page info on top.
			if (left is XRPictureBox)
				left.SendToBack();

			if (middle is XRPictureBox)
				middle.SendToBack();

			if (right is XRPictureBox)
				right.SendToBack();

			backgroundPanel.SendToBack();
		}

		private void CreateFooter()
		{
			pageFooter = new PageFooterBand();

			// Stays 0 when there is no separator line, so the slots start at the top of the band.
			var footerSeparatorLineVerticalOffsetPx = 0;

			if (ReportImpl.FooterSeparationLine)
			{
				var footerLine = new XRLine();
				footerLine.Width = ReportContentWidth;
				footerLine.Location = new Point(0, 0);
				footerLine.Height = 5;
				pageFooter.Controls.Add(footerLine);
				footerSeparatorLineVerticalOffsetPx = 5;
			}

			var left = CreateXrControl(REPORT_TEXT_POSITION.FOOTER_LEFT);
			left.Location = new Point(0, footerSeparatorLineVerticalOffsetPx);
			var heightMax = left.Height;

			var middle = CreateXrControl(REPORT_TEXT_POSITION.FOOTER_CENTER);
			middle.Location = new Point(ReportContentWidth / 2 - middle.Width / 2, footerSeparatorLineVerticalOffsetPx);
			if (middle.Height > heightMax)
				heightMax = middle.Height;

			var right = CreateXrControl(REPORT_TEXT_POSITION.FOOTER_RIGHT);
			right.Location = new Point(ReportContentWidth - right.Width, footerSeparatorLineVerticalOffsetPx);
			if (right.Height > heightMax)
				heightMax = right.Height;

			// The band holds the tallest slot plus the separator line above it.
			pageFooter.Height = heightMax + footerSeparatorLineVerticalOffsetPx;

			var backgroundPanel = new XRPanel();
			backgroundPanel.Height = heightMax;
			backgroundPanel.Location = new Point(0, footerSeparatorLineVerticalOffsetPx);
			backgroundPanel.Width = ReportContentWidth;
			backgroundPanel.BackColor = FooterBackgroundColor;

			pageFooter.Controls.AddRange(new XRControl[] { backgroundPanel, left, middle, right });

			if (left is XRPictureBox)
				left.SendToBack();
			if (middle is XRPictureBox)
				middle.SendToBack();
			if (right is XRPictureBox)
				right.SendToBack();

			backgroundPanel.SendToBack();
		}

		/// <summary>
		/// Picks the control type from the slot text after its placeholders are replaced. Text
		/// containing &lt;page/pages&gt; gives an XRPageInfo sized from the font height plus 5.
		/// </summary>
		private XRControl CreateXrControl(REPORT_TEXT_POSITION position)
		{
			var text = ReplaceTextPlaceholder(GetHeaderFooterText(position));
			var font = GetHeaderFooterFont(position);

			XRControl control;
			if (text.Contains("<page/pages>"))
			{
				control = new XRPageInfo();
				control.Height = (int)font.GetHeight() + 5;
			}
			else
			{
				// When an image is found, the width comes from the text and the height keeps the
				// image's aspect ratio. For example, a 400x200 image with width 300 gives a ratio
				// of 2 and a height of 150; both values are truncated to int.
				var img = ReportImpl.GetImageFromText(text);
				if (img != null)
				{
					lock(img)
					{
						var imageRatio = (decimal)img.Width / img.Height;
						var width = ReportHelper.GetWidthFromText(text);
						var height = width / imageRatio;
						control = new XRPictureBox()
						{
							Image = img,
							Width = (int)width,
							Height = (int)height,
							Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage
						};
					}
				}
				else
				{
					var l = new XRLabel();
					l.Text = text;
					l.Multiline = true;
					// The label is as wide as its measured text but no wider than the content
					// width. Multiline lets a capped label show more than one line.
					var controlWidth = GetWidthInPixels(text, font);
					l.Width = controlWidth > ReportContentWidth ? ReportContentWidth : controlWidth;
					control = l;
				}
			}

			control.Font = font;

			// Footer slots take the footer colors, and all other slots take the header colors.
			if (position == REPORT_TEXT_POSITION.FOOTER_LEFT ||
				position == REPORT_TEXT_POSITION.FOOTER_CENTER ||
				position == REPORT_TEXT_POSITION.FOOTER_RIGHT)
			{
				control.ForeColor = FooterForegroundColor;
				control.BackColor = FooterBackgroundColor;
			}
			else
			{
				control.ForeColor = HeaderForegroundColor;
				control.BackColor = HeaderBackgroundColor;
			}

			if (position == REPORT_TEXT_POSITION.HEADER_CENTER ||
				position == REPORT_TEXT_POSITION.FOOTER_CENTER)
			{
				control.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
			}
			else if (position == REPORT_TEXT_POSITION.HEADER_RIGHT ||
					position == REPORT_TEXT_POSITION.FOOTER_RIGHT)
			{
				control.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
			}
			else
			{
				control.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
			}

			return control;
		}

		private string ReplaceTextPlaceholder(string text)
		{
			// <ID> and <Name> come from the overridable ReportID and ReportName.
			StringBuilder sb = new StringBuilder(text);
			sb.Replace("<ID>", ReportID);
			sb.Replace("<Name>", ReportName);

			// Each remaining <Date token is passed, with its index, to
			// RecipePathBuilder.ReplaceDate using the current time. The loop ends only when
			// ReplaceDate changes the token so that <Date no longer appears.
			while (sb.ToString().IndexOf("<Date", StringComparison.Ordinal) != -1)
			{
				RecipePathBuilder.ReplaceDate(sb, sb.ToString().IndexOf("<Date", StringComparison.Ordinal), DateTime.Now);
			}

			return sb.ToString();
		}

		private int GetWidthInPixels(string text, Font font)
		{
			// MeasureString returns a size in the graphics PageUnit, which is converted to pixels.
			// Convert.ToInt32 rounds to the nearest whole number, with halves going to the even
			// value.
			var sizeF = PrintingSystem.Graph.MeasureString(text, font);
			var sizeFPx = DevExpress.XtraPrinting.GraphicsUnitConverter.Convert(sizeF, DxGraphicsUnitToGraphicsUnit(PrintingSystem.Graph.PageUnit), GraphicsUnit.Pixel);
			return Convert.ToInt32(sizeFPx.Width);
		}

		private static GraphicsUnit DxGraphicsUnitToGraphicsUnit(DXGraphicsUnit dxGraphicsUnit)
		{
			// Maps each DevExpress unit to the System.Drawing unit of the same name; any other
			// value throws ArgumentOutOfRangeException.
			return dxGraphicsUnit switch
			{
				DXGraphicsUnit.Display => GraphicsUnit.Display,
				DXGraphicsUnit.Document => GraphicsUnit.Document,
				DXGraphicsUnit.Inch => GraphicsUnit.Inch,
				DXGraphicsUnit.Millimeter => GraphicsUnit.Millimeter,
				DXGraphicsUnit.Pixel => GraphicsUnit.Pixel,
				DXGraphicsUnit.Point => GraphicsUnit.Point,
				DXGraphicsUnit.World => GraphicsUnit.World,
				_ => throw new ArgumentOutOfRangeException(nameof(dxGraphicsUnit), dxGraphicsUnit, null)
			};
		}
	}
}
