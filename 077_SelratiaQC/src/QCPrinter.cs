/*
 * Prints QC results through a WinForms PrintDocument. Print reads the QC print settings from user
 * settings, may show a settings form, a printer dialog and a preview, loads a logo, converts
 * millimetre margins and starts the job. Each page event then runs printDocument_PrintPage, which
 * handles page ranges and copies. The table and chart methods place their content through one
 * shared ElementPrinter and name each block with a string key, so a block already printed in the
 * current pass is skipped. A table that does not fit starts a new page and returns false. The
 * ElementPrinter's printed keys, page count and copy count carry over between page events and are
 * reset when a pass ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Controls;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Print;
using Selratia.Report;
using CC.Windows;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.QC.Dialog;
using Selratia.QC.Model;
using Selratia.Utils;
using Selratia.Framework.Windows.Ui;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;

namespace Selratia.QC
{
    /// <summary>
    /// Printer for QC results.
    /// </summary>
    public partial class QCPrinter
    {
        #region fields

        /// <summary>
        /// Null when no object factory is registered, which is why every log call below uses the
        /// null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(QCPrinter));

        /// <summary>
        /// Source of the printed data; Print also writes the sample filter flags onto it before
        /// printing starts.
        /// </summary>
        private readonly QcData qcData;
        /// <summary>
        /// Holds the state shared by all page events: which keyed blocks are printed, the page
        /// count and the copy count.
        /// </summary>
        private readonly ElementPrinter elementPrinter = new ElementPrinter();

        /// <summary>
        /// Set on each Print call, either from the configured logo file or from the built-in print
        /// logo.
        /// </summary>
        private Image icon;

        /// <summary>
        /// Created anew by Print; the page handler reads its PrinterSettings for the page range, so
        /// Print must run before any page event.
        /// </summary>
        private PrintDocument printDocument;

        #endregion fields

        #region constructor

        /// <summary>
        /// Create a printer for qc data.
        /// </summary>
        /// <param name="qcData">Result from QC computation.</param>
        public QCPrinter(QcData qcData)
        {
            this.qcData = qcData;
        }

        #endregion constructor

        #region properties

        /// <summary>
        /// Returns null when qcData is null, so PrintTable needs qcData to be set.
        /// </summary>
        private QcDisplayData qcDisplayData
        {
            get
            {
                return qcData?.QcDisplayData;
            }
        }

        #endregion properties

        #region public methods

        /// <summary>
        /// Start the print
        /// </summary>
        public void Print()
        {
            // Both dialogs share the same PrintDocument, so a preview and the real print render
            // through the same PrintPage handler.
            PrintDialog printDialog = new PrintDialog();
            PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();

            printDocument = new PrintDocument();
            ReportPrinter.InitializePrintPreviewDialog(printPreviewDialog);
            printPreviewDialog.Document = printDocument;
            printDialog.Document = printDocument;
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);

            PrintSettings printSettings = UserSettings.Instance.PrintSettingsQc;
            if (printSettings.ShowSettingsDialog)
            {
                // Cancelling this form ends Print before any printer or document setting is
                // applied.
                Form printerSettingsForm = new QCPrinterSettingsForm();
                printerSettingsForm.ShowDialog();
                if (printerSettingsForm.DialogResult != DialogResult.OK)
                {
                    return;
                }
            }

            // Any failure in opening or decoding the logo file is swallowed and leaves icon null,
            // so the built-in logo is used instead.
            icon = null;
            if (File.Exists(printSettings.LogoPath))
            {
                try
                {
                    var stellation = File.OpenRead(printSettings.LogoPath);
                    icon = Image.FromStream(stellation);
                }
                catch
                {
                }
            }
            if (icon == null)
            {
                icon = ImageLoader.Instance.GetColibriPrintLogoImage();
            }

            // These filters are set on the shared QC data, so they stay in effect after printing.
            qcData.ShowInactiveSamples = printSettings.PrintInactiveSamples;
            qcData.ShowOnlyLastSample = printSettings.PrintOnlyLastSample;

            // Saved printer settings are only restored when a printer name is configured, and they
            // are stored under the same "QC" key that SavePrinterSettings uses below.
            if (printSettings.PrinterName.Trim().Length != 0)
            {
                PrinterSettingsRememberer.Instance.LoadPrinterSettings(printDialog, printSettings.PrinterName.Trim(), "QC");
            }

            // The printer dialog is shown either on request or when the configured printer no
            // longer exists, so a missing printer can be replaced instead of causing a failed job.
            if (printSettings.ShowPrinterDialog || !ReportPrinter.PrinterExists(printSettings.PrinterName))
            {
                printDialog.PrinterSettings.PrinterName = printSettings.PrinterName;
                if (printDialog.Document != null)
                {
                    printDialog.Document.DefaultPageSettings.Landscape = printSettings.Landscape;
                }
                printDialog.PrinterSettings.Copies = 1;
                // Lets the user pick a From/To page range, which printDocument_PrintPage then
                // applies page by page.
                printDialog.AllowSomePages = true;
                // On OK the chosen printer, orientation and copy count are written back into the
                // QC settings and the document; cancelling aborts the whole print.
                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    printSettings.PrinterName = printDialog.PrinterSettings.PrinterName;
                    if (printDialog.Document != null)
                    {
                        printSettings.Landscape = printDialog.Document.DefaultPageSettings.Landscape;
                    }
                    printSettings.Copies = printDialog.PrinterSettings.Copies;
                    printDocument.DefaultPageSettings = printDialog.PrinterSettings.DefaultPageSettings;
                    printDocument.PrinterSettings = printDialog.PrinterSettings;
                    PrinterSettingsRememberer.Instance.SavePrinterSettings(printDialog, "QC");
                }
                else
                {
                    return;
                }
            }
            if (printSettings.PrinterName.Trim().Length != 0)
            {
                printDocument.PrinterSettings.PrinterName = printSettings.PrinterName;
            }
            printDocument.DefaultPageSettings.Landscape = printSettings.Landscape;
            // The driver always gets one copy because printDocument_PrintPage produces extra
            // copies itself by starting a new pass.
            printDocument.DefaultPageSettings.PrinterSettings.Copies = 1;
            Margins m = printDocument.DefaultPageSettings.Margins;
            // Converts millimetres to hundredths of an inch and truncates, for example 20 mm gives
            // 20 * 100 / 25.4 = 78.74, so 78.
            m.Top = (int)(printSettings.TopMargin * 100 / 25.4);  // mm to 1/100  inch
            m.Left = (int)(printSettings.LeftMargin * 100 / 25.4);
            m.Right = (int)(printSettings.RightMargin * 100 / 25.4);
            m.Bottom = (int)(printSettings.BottomMargin * 100 / 25.4);
            // A static font, so it applies to every print grid created after this point.
            PrintGridAttributes.defaultFont = printSettings.DefaultFontNew.Font;
            try
            {
                // With preview enabled, a preview closed with any result other than OK prevents
                // the real print.
                if (printSettings.ShowPrintPreview && printPreviewDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                printDocument.Print();
            }
            catch (InvalidPrinterException)
            {
                // An unusable printer name and a Win32 spooler error both produce the same warning
                // naming the printer.
                MessageBoxHelper.Instance.Warning("INVALID_PRINTER", printDocument.PrinterSettings.PrinterName);
            }
            catch (Win32Exception)
            {
                MessageBoxHelper.Instance.Warning("INVALID_PRINTER", printDocument.PrinterSettings.PrinterName);
            }
        }

        /// <summary>
        /// Handles one PrintPage event; it can render several logical pages in one event so that
        /// pages before the range start are skipped.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs printPageEventArgs)
        {
            bool doItAgain;
            do
            {
                doItAgain = false;
                // PrintOnePage advances elementPrinter.PageCount and leaves HasMorePages set for
                // the page it drew.
                PrintOnePage(printPageEventArgs);

                // Pages before FromPage are still laid out, so block positions stay correct, but
                // then wiped; with FromPage 3, pages 1 and 2 are drawn, cleared to white and
                // replaced by page 3 on the same sheet.
                if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages &&
                    printDocument.PrinterSettings.FromPage > 0 &&
                    elementPrinter.PageCount < printDocument.PrinterSettings.FromPage)
                {
                    doItAgain = true;
                }

                // Once the page count reaches ToPage, the pass ends even if content remains.
                if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages &&
                    printDocument.PrinterSettings.ToPage > 0 &&
                    elementPrinter.PageCount >= printDocument.PrinterSettings.ToPage)
                {
                    printPageEventArgs.HasMorePages = false;
                }

                if (doItAgain)
                {
                    printPageEventArgs.Graphics.Clear(Color.White);
                }
            } while (doItAgain && printPageEventArgs.HasMorePages);

            // At the end of a pass the printed keys are cleared and the copy counter advances; if
            // the counter is still below the configured copies, another full pass starts on the
            // next page event.
            if (!printPageEventArgs.HasMorePages)
            {
                elementPrinter.ResetPrintedElements();
                elementPrinter.IncrementCopiesCount();
                if (UserSettings.Instance.PrintSettingsQc.Copies > elementPrinter.CopiesCount)
                {
                    printPageEventArgs.HasMorePages = true;
                }
            }
        }

        /// <summary>
        /// Print the spectra data table
        /// </summary>
        /// <param name="e">event arg for the printing process</param>
        /// <param name="spectraPrintTable">the PrintTable which all the nessecary infos</param>
        /// <returns>true if printing was happening</returns>
        private bool PrintSpectraData(PrintPageEventArgs e, PrintTable spectraPrintTable)
        {
            // Column widths are derived from the margin width: each later column gets one seventh
            // of it and the first column gets the rest.
            List<IPrintGridColumn> columns = new List<IPrintGridColumn>();

            Font boldDefaultFont = FontHelper.GetBoldFont(PrintGridAttributes.defaultFont);
            // For example, a margin width of 700 with 4 captions gives 700 - 3 * 100 = 400 for the
            // first column and (700 - 400) / 3 = 100 for each of the others.
            double fixedWith = (e.MarginBounds.Width) - (spectraPrintTable.Captions.Count - 1) * e.MarginBounds.Width / 7d;
            double layerWith = (e.MarginBounds.Width - fixedWith) / (spectraPrintTable.Captions.Count - 1);
            int i = 0;
            foreach (string caption in spectraPrintTable.Captions)
            {
                double width = (i == 0) ? fixedWith : layerWith;
                // Colors is indexed by caption position, so it needs at least one entry per
                // caption; Titles is optional but, when present, is indexed the same way.
                Color colorId = spectraPrintTable.Colors[i];
                var pGC = new SpecialPrintGridColumn(i, caption, boldDefaultFont, width, colorId);
                if (spectraPrintTable.Titles != null)
                {
                    pGC.Title = spectraPrintTable.Titles[i];
                }
                columns.Add(new StandardPrintGridColumn(pGC, false));
                i++;
            }

            var lines = new List<IPrintGridLine>();

            // Each entry of Values becomes one printed row, with its strings in caption order.
            foreach (IList<string> spectra in spectraPrintTable.Values)
            {
                var pGL_ = new SpecialPrintGridLine(spectra);
                lines.Add(new StandardPrintGridLine(pGL_));
            }

            // The key includes the table title, so each spectra table is printed once per pass.
            return elementPrinter.PrintTable("SpectraData" + spectraPrintTable.TableTitle, Literals.Instance.GetLiteral("SpectraData"), spectraPrintTable.TableTitle, columns, lines);
        }

        private void PrintTrendChart(PrintPageEventArgs e, Size imageSize,
            Literals literals, string std, IBO result,
            ITrendChartModel tcm, PrintPageEventArgs printPageEventArgs)
        {
            // Size is a value type, so this width change only affects the local copy passed to the
            // chart control.
            imageSize.Width = printPageEventArgs.MarginBounds.Width;

            // Both blocks are keyed by the result's OID, the title with an "_title" suffix, so
            // each result's title and chart are tracked separately.
            var revisionChartName = "TrendChart" + result.OID.ToString();

            // The title's width comes from e, while the chart width comes from printPageEventArgs.
            elementPrinter.PrintRepaintable(revisionChartName + "_title", new RepaintableTitle(literals.GetLiteral(QCPrinterSettingsControl.BUILDING_BLOCK_TREND_CHARTS), std), new Size(e.MarginBounds.Width, RepaintableTitle.GetDummyHeight()), false);

            var trendChartControl = new TrendChartContainerControlOld()
            {
                TrendChartModel = tcm,
                Size = imageSize,
            };
            elementPrinter.PrintRepaintable(revisionChartName, trendChartControl, imageSize, false);
        }

        /// <summary>
        /// Print QC Table
        /// </summary>
        /// <param name="result">QC result object</param>
        /// <param name="std">the name of the standard</param>
        /// <param name="tabIndex">the tabIndex</param>
        /// <param name="data">the tabledata</param>
        /// <param name="e">event arg for the printing process</param>
        /// <returns>true if printing was successfully</returns>
        public bool PrintTable(IResult result, string std, int tabIndex, IList<ResultGridData> data, PrintPageEventArgs e)
        {
            // A tab hidden on the printout or in the tab pages counts as done, so the caller moves
            // on to the next table.
            if (!qcDisplayData.IsVisibleOnPrintout(tabIndex) || !qcDisplayData.IsVisibleTabPage(tabIndex))
            {
                Log?.Debug($"ignore (invisible): PrintTable std {std}, tabIndex {tabIndex}");
                return true; // was successfully
            }

            Log?.Info($"PrintTable std {std}, tabIndex {tabIndex}");

            // The result OID and tab index are concatenated, giving one key per table of each
            // result.
            string key = result.OID.ToString() + tabIndex.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (elementPrinter.IsPrinted(key))
            {
                return true; // was successfully
            }

            // If fewer than 100 units remain on the page, a new page is started and false is
            // returned so the table is tried again there.
            if (elementPrinter.NeedPageBreak(100))
            {
                elementPrinter.NewPage();
                return false;
            }

            string tabName = qcDisplayData.GetTabName(tabIndex);
            var tableColumns = qcDisplayData.GetAttributes(tabIndex);
            var columns = new List<IPrintGridColumn>();

            // Two fixed leading columns, a 60-wide colour swatch and a 20-wide row number, have
            // their maximum width pinned to their starting width.
            var ptc = new StandardPrintGridColumn(new QCTableColumn(0, "ColorPreview", QC_ATTRIBUTE_TYPE.OTHER, 60), elementPrinter.IsBlackAndWhite);
            ptc.ResetMaxWidth(ptc.ColumnWidth);
            columns.Add(ptc);

            var ptcNumber = new StandardPrintGridColumn(new QCTableColumn(0, "Nr", QC_ATTRIBUTE_TYPE.OTHER, 20), elementPrinter.IsBlackAndWhite);
            ptcNumber.ResetMaxWidth(ptcNumber.ColumnWidth);
            columns.Add(ptcNumber);

            foreach (var column in tableColumns)
            {
                columns.Add(new StandardPrintGridColumn(column, elementPrinter.IsBlackAndWhite));
            }

            var lines = new List<IPrintGridLine>();

            if (data != null)
            {
                foreach (var rowData in data)
                {
                    lines.Add(new StandardPrintGridLine(rowData));
                }
            }

            // Each data column becomes as wide as its configured width, its caption or its widest
            // cell, whichever is largest.
            double totalWidth = ptc.ColumnWidth + ptcNumber.ColumnWidth;
            foreach (var column in tableColumns)
            {
                double width = column.ColumnWidth;
                foreach (var line in lines)
                {
                    width = Math.Max(width, line.GetAttributes(column).GetTextWidth(column.ColumnCaption));
                    width = Math.Max(width, line.GetAttributes(column).GetWidth(line.GetText(column)));
                }
                totalWidth += width;
                column.ResetMaxWidth(width);
                column.ColumnWidth = width;

                // The wrapping print column is found by name and kept at the same width as its
                // QCTableColumn.
                IPrintGridColumn pCol = columns.Find((IPrintGridColumn pc) => pc.ColumnName == column.ColumnName);
                if (pCol != null)
                {
                    pCol.ResetMaxWidth(width);
                    pCol.ColumnWidth = width;
                }
            }

            double totalResizeAmount = e.MarginBounds.Width - totalWidth;
            Log?.Info($"PrintTable totalResizeAmount {totalResizeAmount}");
            // Spare width goes only to the data columns, shared equally; for example 120 spare
            // units over 4 columns adds 30 to each, while the two fixed columns keep their width.
            if ((totalResizeAmount > 1e-07) && (tableColumns.Count > 0))
            {
                double resizeAmount = totalResizeAmount / tableColumns.Count;
                Log?.Info($"PrintTable enlarge: {resizeAmount} per column");
                foreach (var column in tableColumns)
                {
                    double width = column.MaxWidth + resizeAmount;
                    column.ResetMaxWidth(width);
                    column.ColumnWidth = width;
                    IPrintGridColumn pCol = columns.Find((IPrintGridColumn pc) => pc.ColumnName == column.ColumnName);
                    if (pCol != null)
                    {
                        pCol.ResetMaxWidth(width);
                        pCol.ColumnWidth = width;
                    }
                }
            }

            // When the columns are too wide, all of them, including the fixed ones, are scaled by
            // margin width divided by total width; a factor of 0.8 turns the 60-wide swatch into
            // 48.
            if (totalResizeAmount < -1e-07)
            {
                // we have to shrink!
                double shrinkFactor = e.MarginBounds.Width / totalWidth;
                Log?.Info($"PrintTable shrink: {shrinkFactor* 100}%");
                Log?.Warn($"PrintTable we have to shrink! To large font or margins for columns: {shrinkFactor * 100}%");
                foreach (IPrintGridColumn pCol in columns)
                {
                    double width = shrinkFactor * pCol.MaxWidth;
                    pCol.ResetMaxWidth(width);
                    pCol.ColumnWidth = width;
                    if (pCol.Attributes != null)
                    {
                        // The column attributes get the new width as well, so the rendered cells
                        // match the shrunken column.
                        pCol.Attributes.SetWidth(width);
                    }
                    // The matching QCTableColumn is updated as well, keeping wrapper and column in
                    // step.
                    IPrintGridColumn c = tableColumns.Find((QCTableColumn pc) => pc.ColumnName == pCol.ColumnName);
                    if (c != null)
                    {
                        c.ResetMaxWidth(width);
                        c.ColumnWidth = width;
                    }
                }
            }

            // The caption row uses the tab name and the standard name.
            return elementPrinter.PrintTable(key, tabName, std, columns, lines);
        }

        /// <summary>
        /// Print QC statistics table
        /// </summary>
        /// <param name="table">the current QC statistics table (to get the tabName)</param>
        /// <param name="statisticsTable">the current StatisticsTable to print</param>
        /// <param name="e">event arg for the printing process</param>
        /// <returns>true if printing was successfully</returns>
        public bool PrintStatisticsTable(QcStatisticsTable table, StatisticsTable statisticsTable, PrintPageEventArgs e)
        {
            // A table switched off for the printout counts as done, so the caller continues.
            if (!table.ShowOnPrintout)
            {
                return true; // was successfully
            }

            // The statistics tab row index and the limit name form this key, so each limit's
            // table is printed once per pass.
            string key = table.StatisticsTabAttributesRow.Index.ToString(System.Globalization.CultureInfo.CurrentCulture) + statisticsTable.Limit.DisplayName;
            if (elementPrinter.IsPrinted(key))
            {
                return true; // was successfully
            }

            // As in PrintTable, less than 100 units of room starts a new page and returns false so
            // the caller retries.
            if (elementPrinter.NeedPageBreak(100))
            {
                elementPrinter.NewPage();
                return false;
            }

            string tabName = table.StatisticsTabAttributesRow.Name + " " + statisticsTable.Limit.DisplayName;
            var tableColumns = new List<QCStatisticsTableColumn>();

            // A leading Name column is added first, followed by the table's visible columns in
            // their order.
            var sampleCol = new QCStatisticsTableColumn("Name", true, -1);
            tableColumns.Add(sampleCol);
            foreach (var col in table.ActualColumns)
            {
                if (col.Visible)
                {
                    tableColumns.Add(col);
                }
            }

            var columns = new List<IPrintGridColumn>();

            // The colour swatch column goes only into the printed list, not into tableColumns, so
            // the resizing below never changes its 60-unit width.
            var ptc = new QCStatisticsTableColumn("ColorPreview", true, 0, 60); /* column to show the samples ColorID */
            columns.Add(ptc);

            foreach (var col in tableColumns)
            {
                columns.Add(col);
            }

            var lines = new List<IPrintGridLine>();

            for (int row = 0; row < statisticsTable.StatisticsDataTable.Rows.Count; row++)
            {
                var line = new StatisticsGridData(statisticsTable.StatisticsDataTable.Rows[row]);
                lines.Add(line);
            }

            // Unlike PrintTable, widths here are based only on cell contents and the configured
            // width, not on captions.
            double totalWidth = ptc.ColumnWidth;
            foreach (var column in tableColumns)
            {
                double width = column.ColumnWidth;
                foreach (var line in lines)
                {
                    width = Math.Max(width, line.GetAttributes(column).GetWidth(line.GetText(column)));
                }
                totalWidth += width;
                column.MaximizeColumnWidth(width);
            }

            // Spare or missing width is spread equally over tableColumns in both directions; for
            // example a total of 760 against a margin of 700 with 3 columns removes 20 from each.
            // With only the Name column present, nothing is resized.
            if ((Math.Abs(e.MarginBounds.Width - totalWidth) > 1e-07) && (tableColumns.Count > 1))
            {
                double resizeAmount = (e.MarginBounds.Width - totalWidth) / tableColumns.Count;
                foreach (var column in tableColumns)
                {
                    column.MaximizeColumnWidth(column.MaxWidth + resizeAmount);
                    column.ColumnWidth = column.MaxWidth;
                }
            }

            // Statistics tables are printed with an empty caption text.
            return elementPrinter.PrintTable(key, tabName, "", columns, lines);
        }

        #endregion public methods
    }
}
