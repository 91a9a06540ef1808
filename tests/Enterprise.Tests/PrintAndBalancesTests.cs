/*
 * Runs Windows Forms and printing code headless. An MDI child is placed inside its main window
 * through a TaskArgumentContainer. ElementPrinter draws a titled table onto bitmap pages through
 * the same PrintPageEventArgs loop that PrintDocument uses. The pixels are then sampled for the
 * title colour and for dark text. The wrapping and unit-conversion helpers are checked with plain
 * values.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using C5.Windows.Utils;
using DevExpress.XtraEditors;
using Selratia.Framework;
using Selratia.Print;
using Xunit;

namespace Enterprise.Tests;

/// <summary>A screen's opening inside the main window and a grid's printing, run under Xvfb.</summary>
public class PrintAndBalancesTests
{
    [Fact]
    public void A_screen_handed_the_main_windows_task_arguments_opens_inside_the_main_window()
    {
        // Windows Forms accepts a form as MdiParent only if it is an MDI container, so
        // IsMdiContainer is set first.
        using var mainWindow = new XtraForm { IsMdiContainer = true };
        mainWindow.Show();
        var taskArguments = new TaskArgumentContainer { MdiParent = mainWindow };
        using var screen = new XtraForm();

        // The parent is set before the screen is shown, so the screen opens as a child of the main
        // window.
        taskArguments.SetMdiParentOnFormIfAvailable(screen);
        screen.Show();

        Assert.Same(mainWindow, screen.MdiParent);
        Assert.Contains(screen, mainWindow.MdiChildren);
    }

    /// <summary>
    /// Mono refuses PrintDocument.Print without an installed printer ("No printers are installed"),
    /// so the pages are run the way PrintDocument runs them: each A4 page's Graphics handed to the
    /// page handler until it asks for no more pages.
    /// </summary>
    [Fact]
    public void A_table_with_its_title_band_is_printed_on_one_page()
    {
        var columns = new List<IPrintGridColumn>
        {
            new StandardPrintGridColumn("Name", "Name", false),
            new StandardPrintGridColumn("DE", "dE*", false),
        };
        var lines = new List<IPrintGridLine>();
        foreach (var (name, de) in new[] { ("Sample 1", "0.42"), ("Sample 2", "1.37") })
        {
            lines.Add(new StandardPrintGridLine(new Dictionary<string, PrintGridCell>
            {
                ["Name"] = new PrintGridCell(name, new PrintGridAttributes()),
                ["DE"] = new PrintGridCell(de, new PrintGridAttributes()),
            }));
        }
        var elementPrinter = new ElementPrinter();
        var tablePrinted = false;
        // Each page call re-inits the printer with that page's Graphics and margins. HasMorePages
        // stays true until PrintTable reports that the table is finished.
        PrintPageEventHandler printPage = (sender, e) =>
        {
            elementPrinter.Init(e.Graphics, e.MarginBounds, false);
            tablePrinted = elementPrinter.PrintTable("Results", "QC results", null, columns, lines);
            e.HasMorePages = !tablePrinted;
        };

        var pages = new List<Bitmap>();
        PrintPageEventArgs pageArgs;
        do
        {
            var page = new Bitmap(827, 1169); // A4 in hundredths of an inch
            pages.Add(page);
            using var graphics = Graphics.FromImage(page);
            graphics.Clear(Color.White);
            // The margin rectangle leaves one inch on every side: 827 - 200 = 627 wide and 1169 -
            // 200 = 969 high.
            pageArgs = new PrintPageEventArgs(graphics, new Rectangle(100, 100, 627, 969), new Rectangle(0, 0, 827, 1169), new PageSettings());
            printPage(null, pageArgs);
        } while (pageArgs.HasMorePages && pages.Count < 10);

        Assert.True(tablePrinted);
        var printed = Assert.Single(pages);
        // Every fourth pixel is sampled from 100 to 336 down and 100 to 816 across, covering the
        // top of the page where the title band and the first rows are drawn.
        var samples = (from y in Enumerable.Range(25, 60)
                       from x in Enumerable.Range(25, 180)
                       select printed.GetPixel(x * 4, y * 4).ToArgb()).ToList();
        Assert.Contains(RepaintableTitle.COLOR.ToArgb(), samples);
        // A brightness below 0.3 finds dark text pixels in the printed table.
        Assert.Contains(samples, argb => Color.FromArgb(argb).GetBrightness() < 0.3f);
    }

    [Fact]
    public void A_long_value_without_blanks_is_wrapped_without_losing_characters()
    {
        // The value is 200 letters cycling a to z, with no blanks, so any break must fall inside a
        // word.
        var value = string.Concat(Enumerable.Range(0, 200).Select(i => (char)('a' + i % 26)));
        var lines = PrintKeyValuePairs.SplitLine(value, '\n', 90);
        Assert.True(lines.Count > 1);
        // Joining the pieces must give back the input exactly: nothing dropped and nothing added
        // at the breaks.
        Assert.Equal(value, string.Concat(lines));
    }

    [Fact]
    public void Millimetres_are_25_4_to_the_inch()
    {
        // 100 hundredths of an inch is one inch, which is 25.4 mm, and the reverse conversion must
        // give 100 back.
        Assert.Equal(25.4m, MeasuringUnit.MILLIMETER.HundrethInchToMeasuringUnit(100m));
        Assert.Equal(100m, MeasuringUnit.MILLIMETER.MeasuringUnitToHundrethInch(25.4m));
    }
}
