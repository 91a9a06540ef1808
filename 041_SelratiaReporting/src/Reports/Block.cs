/*
 * A subreport control that lays out a list of Subreport items inside a generated report, built
 * from the page size, margins, fonts and title colours of a ReportImpl. Callers fill Subreports
 * and MajorTitle, then call CreateSubreport. It builds the inner report, adds a repeating title
 * header when there are items, sizes and builds each item, and places the items in rows. The style
 * properties read through to the ReportImpl on every access, so changes there show up on the next
 * build.
 */
using Selratia.BusinessObject;
using Selratia.Reporting.Subreports;
using C5.Utils;
using Selratia.Utils;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Reporting.Reports
{
    public class Block : XRSubreport
    {
        private string majorTitle;
        /// <summary>
        /// Copied from the first item's BuildingBlock during CreateSubreport; stays zero until then
        /// or when the list is empty.
        /// </summary>
        private int columns;
        private readonly ReportImpl reportImpl;
        private List<Subreport> subReports = new List<Subreport>();

        public Block(ReportImpl reportImpl)
        {
            this.reportImpl = reportImpl;
        }

        /// <summary>
        /// The paper format is matched from the report width and height truncated to int.
        /// contentWidth is the page width minus the rounded left and right margins, e.g. 2100 -
        /// (100 + 100) = 1900.
        /// </summary>
        public void CreateSubreport()
        {
            XtraReport reportSource = new XtraReport();
            PaperFormat paperFormat = PaperFormat.GetPaperFormat((int)this.ReportWidth, (int)this.ReportHeight);
            reportSource.PaperKind = paperFormat.Kind;
            reportSource.Landscape = paperFormat.Landscape;
            reportSource.Dpi = 100;
            reportSource.PageWidth = paperFormat.Width;
            reportSource.PageHeight = paperFormat.Height;
            reportSource.ReportUnit = ReportUnit.TenthsOfAMillimeter;
            reportSource.Margins = this.Margins;
            int contentWidth = reportSource.PageWidth -
                               (int)Math.Round(reportSource.Margins.Left + reportSource.Margins.Right);
            DetailBand detail = new DetailBand();
            detail.Height = 0;
            int y = 0;
            int x = 0;
            if (this.subReports.Count > 0)
            {
                GroupHeaderBand groupHeaderBand = new GroupHeaderBand();
                groupHeaderBand.GroupUnion = GroupUnion.None;
                groupHeaderBand.KeepTogether = true;
                groupHeaderBand.RepeatEveryPage = true;
                XRLabel cell = new XRLabel();
                // The title spans the full content width unless the block holds exactly one item
                // and that item is multi-column. In that case it is one column wide, e.g. 1900 / 2
                // - 5 = 945, and the 5 left out matches the gap used between columns below.
                if (subReports[0].BuildingBlock.Columns == 1 || subReports.Count > 1)
                {
                    this.Width = contentWidth;
                    cell.Size = new System.Drawing.Size(contentWidth,
                        (int)this.MajorTitleFont.GetHeight() + 5);
                }
                else
                {
                    this.Width = contentWidth / subReports[0].BuildingBlock.Columns - 5;
                    cell.Size = new System.Drawing.Size(contentWidth / subReports[0].BuildingBlock.Columns - 5,
                        (int)this.MajorTitleFont.GetHeight() + 5);
                }
                
                cell.Text = this.majorTitle;
                cell.Font = this.MajorTitleFont;
                cell.BackColor = this.MajorTitleBackground;
                cell.ForeColor = this.MajorTitleForeground;
                cell.Location = new System.Drawing.Point(x, 5);
                cell.TextAlignment = TextAlignment.MiddleLeft;
                cell.Padding = new PaddingInfo(5, 0, 0, 0, 100F);
                groupHeaderBand.Controls.Add(cell);
                groupHeaderBand.Height = cell.Height;
                reportSource.Bands.Add(groupHeaderBand);
                // The block's column count follows the first item only, even if later items use a
                // different count.
                this.Columns = subReports[0].BuildingBlock.Columns;
            }

            foreach (Subreport subreport in this.Subreports)
            {
                subreport.ReportImpl = reportImpl;
                // Each item gets the full content width for one column, or one column's share less
                // a 5-unit gap.
                if (subreport.BuildingBlock.Columns == 1)
                {
                    subreport.ReportContentWidth = contentWidth;
                }
                else
                {
                    subreport.ReportContentWidth = contentWidth / subreport.BuildingBlock.Columns -5;
                }

                // The width is set before the item builds itself, and the wrap test below reads
                // that same ReportContentWidth.
                subreport.CreateSubreport();
                subreport.CreateBlockFrames();
                // An item that does not start a row but would run past the right edge moves to a
                // new row 30 units down. The first item in a row is never wrapped, even if it is
                // wider than the content.
                if ((x != 0) && (contentWidth-(x + subreport.ReportContentWidth) < 0))
                {
                    x = 0;
                    y += 30;
                }
                subreport.Location = new System.Drawing.Point(x, y);
                // After placement, x advances by width plus 5 only when the block has several
                // items, the item fits and it is multi-column; otherwise the next item starts a
                // new row. Trace with contentWidth 1900 and two-column items 945 wide: first at
                // (0,0), x becomes 950; second at (950,0), since 950 + 945 = 1895 fits, and x
                // becomes 1900; a third wraps to (0,30).
                if ((this.subReports.Count > 1) && (contentWidth - (x + subreport.ReportContentWidth) >= 0) && subreport.BuildingBlock.Columns > 1)
                {
                    x += subreport.ReportContentWidth + 5;
                }
                else
                {
                    x = 0;
                    y += 30;
                }
                detail.Controls.Add(subreport);
            }

            reportSource.Bands.Add(detail);
            this.ReportSource = reportSource;
        }

        /// <summary>
        /// Hidden from designer serialization, like MajorTitle and Columns, so the list set in code
        /// is not written into a saved layout.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Subreport> Subreports
        {
            get
            {
                return this.subReports;
            }

            set
            {
                this.subReports = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MajorTitle
        {
            get
            {
                return majorTitle;
            }

            set
            {
                this.majorTitle = value;
            }
        }
        
        /// <summary>
        /// Each read creates a new Font from the ReportImpl font row, so the two reads in
        /// CreateSubreport yield two separate Font objects.
        /// </summary>
        public System.Drawing.Font MajorTitleFont
        {
            get
            {
                return ReportHelper.CreateFont(this.reportImpl.MajorTitleFontRow);
            }
        }

        public System.Drawing.Color MajorTitleForeground
        {
            get
            {
                return this.reportImpl.MajorTitleForeground;
            }
        }

        public System.Drawing.Color MajorTitleBackground
        {
            get
            {
                return this.reportImpl.MajorTitleBackground;
            }
        }

        public System.Drawing.Color MinorTitleForeground
        {
            get
            {
                return this.reportImpl.MinorTitleForeground;
            }
        }

        public System.Drawing.Color MinorTitleBackground
        {
            get
            {
                return this.reportImpl.MinorTitleBackground;
            }
        }

        public System.Drawing.Font MinorTitleFont
        {
            get
            {
                return ReportHelper.CreateFont(this.reportImpl.MinorTitleFontRow);
            }
        }

        /// <summary>
        /// Each margin is truncated to a whole number before becoming a float, e.g. 12.7 becomes
        /// 12.
        /// </summary>
        public DXMargins Margins
        {
            get
            {
                return new DXMargins((float)(int)this.reportImpl.MarginLeft, (float)(int)this.reportImpl.MarginRight, (float)(int)this.reportImpl.MarginTop, (float)(int)this.reportImpl.MarginBottom);
            }
        }

        public System.Drawing.Font DefaultFont
        {
            get
            {
                return ReportHelper.CreateFont(this.reportImpl.DefaultFontRow);
            }
        }

        /// <summary>
        /// Both sizes are truncated to int before they reach PaperFormat.GetPaperFormat.
        /// </summary>
        public decimal ReportWidth
        {
            get
            {
                return this.reportImpl.Width;
            }
        }

        public decimal ReportHeight
        {
            get
            {
                return this.reportImpl.Height;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Columns
        {
            get
            {
                return this.columns;
            }

            set
            {
                this.columns = value;
            }
        }
    }
}
