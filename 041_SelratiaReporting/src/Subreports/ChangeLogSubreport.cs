/*
 * Lays out a building block's change log as a subreport: a bold italic title label followed by a
 * three-column table of date, user and message. Controls are added to the inherited detail band
 * from top to bottom. reportContentHeight tracks the running vertical offset, and
 * ReportContentHeight reports it to the caller, so it is only meaningful after CreateSubreport has
 * run.
 */
using System.Collections.Generic;
using System.Drawing;
using Selratia.Biz.Interfaces;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

namespace Selratia.Reporting.Subreports;

public class ChangeLogSubreport : Subreport
{
    private readonly IChangeLog changeLog;
    /// <summary>
    /// The running vertical offset. It stays 0 when the log has no entry list.
    /// </summary>
    private int reportContentHeight;

    public ChangeLogSubreport(IBuildingBlock buildingBlock, IChangeLog changeLog)
    {
        this.changeLog = changeLog;
        this.buildingBlock = buildingBlock;
    }

    public override void CreateSubreport()
    {
        // A null entry list adds no controls and skips the base set-up entirely.
        if (this.changeLog.ChangeLogEntries != null)
        {
            base.CreateSubreport();

            // Restarts the layout at the top of the detail band.
            reportContentHeight = 0;
            // Leaves room for the 5-unit left offset that the label and the table share.
            var effectiveWidth = ReportContentWidth - 10;

            var header = new List<string> { "Date", "User", "Change" };
            var widths = new List<decimal> { 0, 0, 0 };
            var visibility = new List<bool> { true, true, true };
            var contents = new List<TableCellRenderer[]>();

            foreach (var entry in this.changeLog.ChangeLogEntries)
            {
                var data = new TableCellRenderer[3];

                // A null date gives a cell with null text. A date uses the "g" format, the short
                // date plus short time of the current culture.
                string date = null;
                if (entry.Date != null)
                {
                    date = entry.Date.Value.ToString("g");
                }

                data[0] = new TableCellRenderer(date, DefaultFont);
                data[1] = new TableCellRenderer(entry.User, DefaultFont);
                data[2] = new TableCellRenderer(entry.ChangeMessage, DefaultFont);

                contents.Add(data);
            }

            var label = new XRLabel
            {
                Padding = new PaddingInfo(0, 0, 5, 0, 96),
                Font = new Font(DefaultFont.FontFamily, DefaultFont.Size, FontStyle.Bold | FontStyle.Italic),
                Text = buildingBlock.DisplayName,
                Location = new Point(5, reportContentHeight),
                Width = effectiveWidth
            };

            this.detail.Controls.Add(label);
            // Advances by one and a half font heights. For example, a font height of 14 moves the
            // table down to 21.
            reportContentHeight += DefaultFont.Height + DefaultFont.Height / 2;

            // Borders and alternating, header colors come from the owning report so the table
            // matches the rest of the report.
            var table = new TableRenderer(
                ReportImpl.ReportDs.Borders,
                header, widths, visibility, contents
                );

            table.EffectiveWidth = effectiveWidth;
            table.DefaultFont = DefaultFont;

            table.AlternatingRowForeground = ReportImpl.TableAlternatingRowForeground;
            table.AlternatingRowBackground = ReportImpl.TableAlternatingRowBackground;
            table.HeaderForeground = ReportImpl.TableHeaderForeground;
            table.HeaderBackground = ReportImpl.TableHeaderBackground;

            table.Location = new Point(5, reportContentHeight);

            // The table is built before its Height is read below.
            table.CreateTable();
            this.detail.Controls.Add(table);

            // Adds a 5-unit gap below the table to the reported height.
            reportContentHeight += table.Height + 5;
        }
    }

    public override int ReportContentHeight => reportContentHeight;
}
