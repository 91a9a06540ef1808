/*
 * Prints a colour-recipe report with System.Drawing.Printing, built from images, key/value lists
 * and tables handed to the constructor. Print reads the user's recipe print settings, runs the
 * optional settings, printer and preview dialogs, applies the printer, orientation and margins,
 * and starts the PrintDocument. Each PrintPage event calls PrintOnePage, which draws a header and
 * then walks the enabled building blocks in their configured order. A block that does not fit sets
 * HasMorePages, and the next page walks the list again. One ElementPrinter keeps page count, copy
 * count and layout position across all pages of a run.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using CC.Windows;
using Selratia.Print;
using Selratia.Images;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;

using Selratia.Report;
using Selratia.Framework.Collections;
using Selratia.BusinessObject;
using Selratia.Framework.Windows.Ui;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Message;
using Selratia.Localization.Abstractions;
using Selratia.Utils;

namespace Selratia.Report
{
    public class ReportPrinter
    {
        /// <summary>
        /// The three chart images are drawn only by the SpectralCurves, CIELabChart and
        /// ShadePreview blocks of PrintOnePage, each at its own fixed or derived size.
        /// </summary>
        private readonly IRepaintable spectrumImage;
        private readonly IRepaintable cieLabImage;
        private readonly IRepaintable previewImage;
        /// <summary>
        /// Not readonly because Print swaps in the logo file from the print settings when that file
        /// exists; otherwise the constructor's image is drawn in every page header.
        /// </summary>
        private Image icon;
        /// <summary>
        /// Each of these five lists backs one key/value block and is printed through
        /// PrintKeyValuePairs under the block's own literal key.
        /// </summary>
        private readonly KeyValuePairs customProperties;
        /// <summary>
        /// globalParameters is not a block of its own; PrintOnePage reads its RECIPENAME and
        /// STANDARDCOLOR entries for every page header.
        /// </summary>
        private readonly KeyValuePairs globalParameters;
        private readonly KeyValuePairs formulationParameters;
        private readonly KeyValuePairs instrumentSettings;
        private readonly KeyValuePairs recipeParameters;
        private readonly PrintTable recipePrintTable;
        private readonly PrintTable colorimetricPrintTable;
        private readonly PrintTable spectraPrintTable;
        private readonly PrintTable specCondTable;
        /// <summary>
        /// Each table in this list is printed in turn under the single DeltaData block, each with
        /// its own title suffix.
        /// </summary>
        private readonly IList<PrintTable> deltaPrintTables;
        /// <summary>
        /// Created anew by each Print call; the PrintPage handler reads its PrinterSettings to
        /// apply the page range the user chose in the dialog.
        /// </summary>
        private PrintDocument printDocument;
        /// <summary>
        /// Lives as long as the ReportPrinter, so its page count, copy count and layout state carry
        /// over from one PrintPage event to the next.
        /// </summary>
        private readonly ElementPrinter elementPrinter = new();

        private static readonly Literals Literals = Literals.Instance;
        /// <summary>
        /// Only stores the references; no layout or printing happens until Print is called.
        /// </summary>
        public ReportPrinter(IRepaintable spectrumImage,
            IRepaintable cieLabImage,
            IRepaintable previewImage,
            Image icon,
            KeyValuePairs customProperties,
            KeyValuePairs globalParameters,
            KeyValuePairs formulationParameters,
            KeyValuePairs instrumentSettings,
            KeyValuePairs recipeParameters,
            PrintTable recipePrintTable,
            PrintTable colorimetricPrintTable,
            PrintTable spectraPrintTable,
            IList<PrintTable> deltaPrintTables,
            PrintTable specCondTable
        )
        {
            this.spectrumImage = spectrumImage;
            this.cieLabImage = cieLabImage;
            this.previewImage = previewImage;
            this.icon = icon;
            this.customProperties = customProperties;
            this.globalParameters = globalParameters;
            this.formulationParameters = formulationParameters;
            this.instrumentSettings = instrumentSettings;
            this.recipeParameters = recipeParameters;
            this.recipePrintTable = recipePrintTable;
            this.colorimetricPrintTable = colorimetricPrintTable;
            this.spectraPrintTable = spectraPrintTable;
            this.specCondTable = specCondTable;
            this.deltaPrintTables = deltaPrintTables;
        }


        /// <summary>
        /// Checks whether a printer with this name is installed.
        /// </summary>
        /// <param name="printerName">The name of the printer to be checked. If the name is null or empty then false is returned.</param>
        /// <returns>True if a printer with a matching name is installed. Otherwise, false.</returns>
        public static bool PrinterExists(string printerName)
        {
            // Null or empty names return false at once, so Print also treats an unset printer name
            // as a missing printer and opens the printer dialog.
            if (string.IsNullOrEmpty(printerName))
                return false;
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                // The comparison is exact and case-sensitive: "Office Printer" does not match
                // "office printer".
                if (name == printerName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Shows dialogs in a fixed order and quits quietly whenever the user cancels one: first
        /// settings, then printer, then preview. Printing errors for a bad printer are caught and
        /// shown as a warning instead of being thrown.
        /// </summary>
        public void Print()
        {
            PrintDialog dialog = new PrintDialog();
            printDocument = new PrintDocument();
            UserSettings userSettings = UserSettings.Instance;
            // The handler must be attached before any preview or print, since both render pages by
            // raising PrintPage.
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
            dialog.Document = printDocument;

            var printSettings = userSettings.PrintSettingsRecipe;
            // The settings form is shown before printSettings is read any further, so the fields
            // below are read after the form closes; only an OK result goes on.
            if (printSettings.ShowSettingsDialog)
            {
                Form form = new ReportPrinterSettingsForm();
                form.ShowDialog();
                if (form.DialogResult != DialogResult.OK)
                {
                    return;
                }
            }

            // A logo file that is present replaces the constructor's icon for this run and later
            // runs of the same instance; a missing file keeps the old icon.
            if (File.Exists(printSettings.LogoPath))
            {
                FileStream fileStream = File.OpenRead(printSettings.LogoPath);
                icon = Image.FromStream(fileStream);
            }

            if (printSettings.PrinterName.Trim().Length > 0)
            {
                // Remembered dialog settings are loaded under the "Report" key only when a printer
                // name is configured.
                PrinterSettingsRememberer.Instance.LoadPrinterSettings(dialog, printSettings.PrinterName.Trim(), "Report");
            }
            // The dialog also opens when the stored printer is not installed, so the user can pick
            // another one; cancelling it ends Print without printing.
            if (printSettings.ShowPrinterDialog || !PrinterExists(printSettings.PrinterName))
            {
                dialog.PrinterSettings.PrinterName = printSettings.PrinterName;

                if (dialog.Document != null)
                    dialog.Document.DefaultPageSettings.Landscape = printSettings.Landscape;
                // The dialog starts at one copy and allows a page range; the range the user picks
                // is later applied by printDocument_PrintPage.
                dialog.PrinterSettings.Copies = 1;
                dialog.AllowSomePages = true;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Choices made in the dialog are written back into the recipe print settings,
                    // so the values applied below come from the dialog when it was shown.
                    printSettings.PrinterName = dialog.PrinterSettings.PrinterName;

                    if (dialog.Document != null)
                        printSettings.Landscape = dialog.Document.DefaultPageSettings.Landscape;
                    printSettings.Copies = dialog.PrinterSettings.Copies;
                    printDocument.DefaultPageSettings = dialog.PrinterSettings.DefaultPageSettings;
                    printDocument.PrinterSettings = dialog.PrinterSettings;

                    PrinterSettingsRememberer.Instance.SavePrinterSettings(dialog, "Report");
                }
                else
                {
                    return;
                }
            }

            // A blank name leaves the document on its default printer.
            if (printSettings.PrinterName.Trim().Length > 0)
                printDocument.PrinterSettings.PrinterName = printSettings.PrinterName;

            printDocument.DefaultPageSettings.Landscape = printSettings.Landscape;
            // The printer is always asked for a single copy; extra copies come from
            // printDocument_PrintPage, which restarts the report until the Copies setting is
            // reached.
            printDocument.DefaultPageSettings.PrinterSettings.Copies = 1;

            Margins margins = printDocument.DefaultPageSettings.Margins;
            // Margins are stored in millimetres and PrintDocument expects hundredths of an inch:
            // 10 mm gives 10 * 100 / 25.4 = 39.37, cast down to 39.
            margins.Top = (int)(printSettings.TopMargin * 100.0 / 25.4);
            margins.Left = (int)(printSettings.LeftMargin * 100.0 / 25.4);
            margins.Right = (int)(printSettings.RightMargin * 100.0 / 25.4);
            margins.Bottom = (int)(printSettings.BottomMargin * 100.0 / 25.4);
            // Sets a static default font that every table method below reads for its bold header
            // font, so it must be set before any page is rendered.
            PrintGridAttributes.defaultFont = ((ColibriFont)printSettings.DefaultFontNew).Font;

            try
            {
                if (printSettings.ShowPrintPreview)
                {
                    PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
                    InitializePrintPreviewDialog(printPreviewDialog);
                    printPreviewDialog.Name = "printPreviewDialog";
                    printPreviewDialog.Document = printDocument;
                    // The preview renders pages through the same PrintPage handler; a result other
                    // than OK ends Print without sending anything to the printer.
                    if (printPreviewDialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                }

                printDocument.Print();
            }
            catch (InvalidPrinterException)
            {
                // Both exception types get the same warning, naming the printer the document was
                // aimed at.
                MessageBoxHelper.Instance.Warning("INVALID_PRINTER", printDocument.PrinterSettings.PrinterName);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                MessageBoxHelper.Instance.Warning("INVALID_PRINTER", printDocument.PrinterSettings.PrinterName);
            }
        }

        /// <summary>
        /// Public and static so other preview dialogs can share the same icon and saved window
        /// placement; placement is restored at load here, again when shown, and saved on close.
        /// </summary>
        public static void InitializePrintPreviewDialog(PrintPreviewDialog dialog)
        {
            dialog.Icon = ImageLoader.Instance.GetPrinterIcon();
            dialog.Name = "printPreviewDialog";
            dialog.StartPosition = FormStartPosition.Manual;
            dialog.Shown += printPreviewDialog_Shown;
            dialog.FormClosed += printPreviewDialog_Closed;
            UIFormsBO.DefaultInstance.FormKeeperSet.Restore(dialog, RESTORE_PHASE.LOAD);
        }

        private static void printPreviewDialog_Shown(object sender, EventArgs e)
        {
            ((Form)sender).Shown -= printPreviewDialog_Shown;
            UIFormsBO.DefaultInstance.FormKeeperSet.Restore((sender as Form)!, RESTORE_PHASE.SHOWN);
        }

        private static void printPreviewDialog_Closed(object? sender, EventArgs e)
        {
            var form = (Form)sender!;

            // Unsubscribing before saving keeps a closed dialog from holding this handler.
            form.FormClosed -= printPreviewDialog_Closed;
            UIFormsBO.DefaultInstance.FormKeeperSet.Save(form);
        }

        /// <summary>
        /// Prints one physical page per event, but may render and wipe several report pages to
        /// reach the first page of a chosen range. With From 3: pages 1 and 2 are drawn, found to
        /// be below From, cleared to white and redrawn over on the same sheet, until page 3 stays.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs printPageEventArgs)
        {
            bool printBlankPage;
            do
            {
                printBlankPage = false;
                PrintOnePage(printPageEventArgs);

                // PageCount was just incremented by PrintOnePage, so it holds the number of the
                // page drawn in this pass.
                if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages && printDocument.PrinterSettings.FromPage > 0
                    && elementPrinter.PageCount < printDocument.PrinterSettings.FromPage)
                {
                    printBlankPage = true;
                }

                // Reaching To ends the output even when report content remains: with To 4, page 4
                // sets HasMorePages to false.
                if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages && printDocument.PrinterSettings.ToPage > 0
                    && elementPrinter.PageCount >= printDocument.PrinterSettings.ToPage)
                {
                    printPageEventArgs.HasMorePages = false;
                }

                if (printBlankPage)
                {
                    // Clearing wipes the skipped page so the next pass draws on a blank surface;
                    // the loop also stops when the report ran out before reaching From.
                    printPageEventArgs.Graphics.Clear(Color.White);
                }
            } while (printBlankPage && printPageEventArgs.HasMorePages);

            // The end of one copy: printed elements are reset and the copy counted, and if the
            // Copies setting is higher the document goes on, starting the report over on the next
            // page.
            if (!printPageEventArgs.HasMorePages)
            {
                elementPrinter.ResetPrintedElements();
                elementPrinter.IncrementCopiesCount();
                if (UserSettings.Instance.PrintSettingsRecipe.Copies > elementPrinter.CopiesCount)
                    printPageEventArgs.HasMorePages = true;
            }
        }

        /// <summary>
        /// Draws the header and then the enabled building blocks until one does not fit. Every
        /// block branch returns early with HasMorePages set on a failed fit, so blocks after it
        /// wait for the next page.
        /// </summary>
        private void PrintOnePage(PrintPageEventArgs printPageEventArgs)
        {
            // The incremented count is the page number passed to the header.
            int pageNum = elementPrinter.IncrementPageCount();
            // globalParameters must hold RECIPENAME and STANDARDCOLOR as strings; the casts assume
            // both are present.
            RepaintablePageHeader repaintablePageHeader = new RepaintablePageHeader((string)globalParameters.Get("RECIPENAME")!, icon, pageNum);
            repaintablePageHeader.StandardColor = (string)globalParameters.Get("STANDARDCOLOR")!;
            // The header band is 70 units tall less one block gap, and the content area starts 70
            // units lower, so the gap separates header from content.
            Rectangle pageHeaderRectangle = new Rectangle(
                printPageEventArgs.MarginBounds.X,
                printPageEventArgs.MarginBounds.Y,
                printPageEventArgs.MarginBounds.Width,
                70 - ElementPrinter.INTER_BLOCK_GAP);
            Rectangle printRectangle = new Rectangle(
                printPageEventArgs.MarginBounds.X,
                printPageEventArgs.MarginBounds.Y + 70,
                printPageEventArgs.MarginBounds.Width,
                printPageEventArgs.MarginBounds.Height - 70);
            repaintablePageHeader.Repaint(printPageEventArgs.Graphics, pageHeaderRectangle);

            // Content is drawn in monochrome when the page settings say the page is not printed in
            // colour.
            elementPrinter.Init(printPageEventArgs.Graphics, printRectangle, !printPageEventArgs.PageSettings.Color);

            // the loops and its contents contain the common printing logic
            foreach (PrintBuildingBlock building_block in UserSettings.Instance.PrintSettingsRecipe.PrintBuildingBlocks)
            {
                if (building_block.on == false)   // this building block is switched off. needs NOT to get printed
                { continue; }

                // in following part different building blocks are printed
                // on every building block the following part is repeating:
                // at first we check, by which building block we are at the moment.
                // after that we calulate the space to draw the block.
                // in the block is ONLY drawn if it fits the space on the actual page.
                // otherwise there will be a page break.
                // if the block fits on the page the function IncrementY needs to be called
                // with the hight of the block as parameter. So adding space for empty line between the blocks

                if (building_block.name == "formulationParameters")
                {
                    if (!PrintKeyValuePairs("formulationParameters", formulationParameters, printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "instrumentSettings")
                {
                    if (!PrintKeyValuePairs("instrumentSettings", instrumentSettings, printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "recipeParameters")
                {
                    if (!PrintKeyValuePairs("recipeParameters", recipeParameters, printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "recipeCustomProperties")
                {
                    if (!PrintKeyValuePairs("recipeCustomProperties", customProperties, printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "SolidRecipe")
                {
                    if (!PrintSolidRecipe(printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "ColorimetricData")
                {
                    if (!PrintColorimetricData(printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "SpectrumConditions")
                {
                    if (!PrintSpectrumConditionsData(printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "SpectraData")
                {
                    if (!PrintSpectraData(printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "DeltaData")
                {
                    if (!PrintDeltaData(printPageEventArgs))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                }
                else if (building_block.name == "SpectralCurves")
                {
                    int width = printPageEventArgs.MarginBounds.Width;
                    // Only the 350-unit chart height is checked; the title above it is printed
                    // without its height being counted.
                    if (elementPrinter.NeedPageBreak(350))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                    RepaintableTitle repaintableTitle = new RepaintableTitle(Literals.GetLiteral("SpectralCurves"), "");
                    elementPrinter.PrintRepaintable("SpectralCurves.title", repaintableTitle,
                        new Size(printPageEventArgs.MarginBounds.Width, repaintableTitle.GetHeight()),
                        false);
                    elementPrinter.PrintRepaintable("SpectralCurves", spectrumImage, new Size(width, 350), false);
                    // The gap is added after the block so the next block starts below a blank
                    // line.
                    elementPrinter.IncrementY(ElementPrinter.INTER_BLOCK_GAP);
                }
                else if (building_block.name == "CIELabChart")
                {
                    int width = printPageEventArgs.MarginBounds.Width;
                    // As with the spectral curves, the fit check counts the 380-unit chart and not
                    // its title.
                    if (elementPrinter.NeedPageBreak(380))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                    RepaintableTitle repaintableTitle = new RepaintableTitle(Literals.GetLiteral("CIELabChart"), "");
                    elementPrinter.PrintRepaintable("CIELabChart.title", repaintableTitle,
                        new Size(printPageEventArgs.MarginBounds.Width, repaintableTitle.GetHeight()),
                        false);
                    elementPrinter.PrintRepaintable("CIELabChart", cieLabImage, new Size(width, 380), false);
                    elementPrinter.IncrementY(ElementPrinter.INTER_BLOCK_GAP);
                }
                else if (building_block.name == "ShadePreview")
                {
                    // The preview uses half the margin width, centred, at a 3:2 ratio. With a
                    // width of 700: width 350, left (700 - 350) / 2 = 175, height (350 / 3) * 2 =
                    // 116 * 2 = 232 after integer division.
                    int width = printPageEventArgs.MarginBounds.Width / 2;
                    int left = (printPageEventArgs.MarginBounds.Width - width) / 2;

                    int height = (width / 3) * 2;

                    if (elementPrinter.NeedPageBreak(height))
                    {
                        printPageEventArgs.HasMorePages = true;
                        return;
                    }
                    RepaintableTitle repaintableTitle = new RepaintableTitle(Literals.GetLiteral("ShadePreview"), "");
                    elementPrinter.PrintRepaintable("ShadePreview.title", repaintableTitle,
                        new Size(printPageEventArgs.MarginBounds.Width, repaintableTitle.GetHeight()),
                        false);
                    elementPrinter.PrintRepaintable("ShadePreview", previewImage, new Size(width, height), left,
                        false);
                    elementPrinter.IncrementY(ElementPrinter.INTER_BLOCK_GAP);
                }
            }
        }

        /// <summary>
        /// Builds a grid with one column per caption and one line per value row, plus a bold line
        /// of sums. It returns false when ElementPrinter reports that the table was not printed on
        /// this page.
        /// </summary>
        private bool PrintSolidRecipe(PrintPageEventArgs e)
        {
            IList<IPrintGridColumn> columns = new List<IPrintGridColumn>();
            Font font = FontHelper.GetBoldFont(PrintGridAttributes.defaultFont);
            // The first column gets 1/n of the width, with n the caption count kept within 1..3;
            // later columns share the rest. With 5 captions and width 700: first 233.33, others
            // 466.67 / 4 = 116.67 each.
            int columnsCount = Math.Max(1, Math.Min(recipePrintTable.Captions.Count, 3));
            double firstColumnWidth = e.MarginBounds.Width / (double)columnsCount;
            double columnWidth = (e.MarginBounds.Width - firstColumnWidth) / (recipePrintTable.Captions.Count - 1);
            int index = 0;
            foreach (string caption in recipePrintTable.Captions)
            {
                double columnSize = (index == 0 ? firstColumnWidth : columnWidth);
                // Colors must have an entry for each caption, and Titles must too whenever it is
                // not null.
                Color catpionColor = recipePrintTable.Colors[index];
                var spColumn = new SpecialPrintGridColumn(index, caption, font, columnSize, catpionColor);
                if (recipePrintTable.Titles != null)
                {
                    spColumn.Title = recipePrintTable.Titles[index];
                }
                columns.Add(new StandardPrintGridColumn(spColumn, false));
                index++;
            }
            IList<IPrintGridLine> lines = new List<IPrintGridLine>();
            for (int i = 0; i < recipePrintTable.Values.Count; i++)
            {
                var l = new StandardPrintGridLine(new SpecialPrintGridLine(
                    recipePrintTable.Values[i]
                ));
                // Rows alternate backgrounds starting with the even colour at row 0.
                l.SelratiaBackground = i % 2 == 0 ? Constants.EVEN_ROW_COLOR : Constants.ODD_ROW_COLOR;
                lines.Add(l);
            }
            // The sums line is added last, after every value row, and is the only line set in
            // bold.
            var spGL = new SpecialPrintGridLine(recipePrintTable.Sums);
            spGL.SetFont(font);
            lines.Add(new StandardPrintGridLine(spGL));

            return elementPrinter.PrintTable("SolidRecipe", Literals.GetLiteral("SolidRecipe"), "", columns, lines);
        }

        /// <summary>
        /// Lays out the colorimetric table the same way as the other grids and returns
        /// ElementPrinter's result for whether it fit.
        /// </summary>
        private bool PrintColorimetricData(PrintPageEventArgs e)
        {
            var columns = new List<IPrintGridColumn>();
            Font font = FontHelper.GetBoldFont(PrintGridAttributes.defaultFont);
            // Each column after the first gets a seventh of the width and the first gets what is
            // left. With width 700 and 4 captions: 3 * 700 / 7 = 300, first 400, others 100 each.
            double firstColumnWidth = e.MarginBounds.Width - (colorimetricPrintTable.Captions.Count - 1) * e.MarginBounds.Width / 7d;
            double columnWidth = (e.MarginBounds.Width - firstColumnWidth) / (colorimetricPrintTable.Captions.Count - 1);
            int index = 0;
            foreach (string caption in colorimetricPrintTable.Captions)
            {
                double columnSize = (index == 0 ? firstColumnWidth : columnWidth);
                Color catpionColor = colorimetricPrintTable.Colors[index];
                var spColumn = new SpecialPrintGridColumn(index, caption, font, columnSize, catpionColor);
                if (colorimetricPrintTable.Titles != null)
                {
                    spColumn.Title = colorimetricPrintTable.Titles[index];
                }
                columns.Add(new StandardPrintGridColumn(spColumn, false));
                index++;
            }
            var lines = new List<IPrintGridLine>();
            for (int i = 0; i < colorimetricPrintTable.Values.Count; i++)
            {
                var l = new StandardPrintGridLine(new SpecialPrintGridLine(
                    colorimetricPrintTable.Values[i]
                ));
                l.SelratiaBackground = i % 2 == 0 ? Constants.EVEN_ROW_COLOR : Constants.ODD_ROW_COLOR;
                lines.Add(l);
            }
            return elementPrinter.PrintTable("ColorimetricData", Literals.GetLiteral("ColorimetricData"), "", columns,
                lines);
        }

        /// <summary>
        /// Prints the spectrum-conditions table, which has its own column split but the same row
        /// layout as the other grids.
        /// </summary>
        private bool PrintSpectrumConditionsData(PrintPageEventArgs e)
        {
            var columns = new List<IPrintGridColumn>();
            Font font = FontHelper.GetBoldFont(PrintGridAttributes.defaultFont);
            // The first column gets width / (n - 0.5) and the rest split the remainder. With width
            // 700 and 3 captions: first 700 / 2.5 = 280, others 420 / 2 = 210.
            double firstColumnWidth = e.MarginBounds.Width / (specCondTable.Captions.Count - 0.5);
            double columnWidth = (e.MarginBounds.Width - firstColumnWidth) / (specCondTable.Captions.Count - 1);
            int index = 0;
            foreach (string caption in specCondTable.Captions)
            {
                double columnSize = (index == 0 ? firstColumnWidth : columnWidth);
                Color catpionColor = specCondTable.Colors[index];
                var spColumn = new SpecialPrintGridColumn(index, caption, font, columnSize, catpionColor);
                if (specCondTable.Titles != null)
                {
                    spColumn.Title = specCondTable.Titles[index];
                }
                columns.Add(new StandardPrintGridColumn(spColumn, false));
                index++;
            }
            var lines = new List<IPrintGridLine>();
            for (int i = 0; i < specCondTable.Values.Count; i++)
            {
                var l = new StandardPrintGridLine(new SpecialPrintGridLine(
                    specCondTable.Values[i]
                ));
                l.SelratiaBackground = i % 2 == 0 ? Constants.EVEN_ROW_COLOR : Constants.ODD_ROW_COLOR;
                lines.Add(l);
            }
            return elementPrinter.PrintTable("SpectrumConditions", Literals.GetLiteral("SpectrumConditions"), "",
                columns, lines);
        }

        /// <summary>
        /// Prints the spectra table with the same seventh-width column split as the colorimetric
        /// table.
        /// </summary>
        private bool PrintSpectraData(PrintPageEventArgs e)
        {
            var columns = new List<IPrintGridColumn>();
            Font font = FontHelper.GetBoldFont(PrintGridAttributes.defaultFont);
            double firstColumnWidth = e.MarginBounds.Width - (spectraPrintTable.Captions.Count - 1) * e.MarginBounds.Width / 7d;
            double columnWidth = (e.MarginBounds.Width - firstColumnWidth) / (spectraPrintTable.Captions.Count - 1);
            int index = 0;
            foreach (string caption in spectraPrintTable.Captions)
            {
                double size = (index == 0 ? firstColumnWidth : columnWidth);
                Color color = spectraPrintTable.Colors[index];
                var spColumn = new SpecialPrintGridColumn(index, caption, font, size, color);
                if (spectraPrintTable.Titles != null)
                {
                    spColumn.Title = spectraPrintTable.Titles[index];
                }
                columns.Add(new StandardPrintGridColumn(spColumn, false));
                index++;
            }
            var lines = new List<IPrintGridLine>();
            for (int i = 0; i < spectraPrintTable.Values.Count; i++)
            {
                var l = new StandardPrintGridLine(new SpecialPrintGridLine(
                    spectraPrintTable.Values[i]
                ));
                l.SelratiaBackground = i % 2 == 0 ? Constants.EVEN_ROW_COLOR : Constants.ODD_ROW_COLOR;
                lines.Add(l);
            }
            return elementPrinter.PrintTable("SpectraData", Literals.GetLiteral("SpectraData"), "", columns, lines);
        }

        /// <summary>
        /// Prints each delta table in list order and stops at the first one that does not fit,
        /// returning false so the block resumes on the next page; an empty list prints nothing and
        /// returns true.
        /// </summary>
        private bool PrintDeltaData(PrintPageEventArgs e)
        {
            bool printed = true;
            foreach (PrintTable deltaPrintTable in deltaPrintTables)
            {
                var columns = new List<IPrintGridColumn>();
                Font font = FontHelper.GetBoldFont(PrintGridAttributes.defaultFont);
                double firstColumnWidth = e.MarginBounds.Width - (deltaPrintTable.Captions.Count - 1) * e.MarginBounds.Width / 7d;
                double columnWidth = (e.MarginBounds.Width - firstColumnWidth) / (deltaPrintTable.Captions.Count - 1);
                int index = 0;
                foreach (string caption in deltaPrintTable.Captions)
                {
                    double columnSize = (index == 0 ? firstColumnWidth : columnWidth);
                    // Unlike the other tables, a delta table may have no Colors list, and its
                    // captions then use white.
                    Color caption_color = deltaPrintTable.Colors == null ? Color.White : deltaPrintTable.Colors[index];
                    var spColumn = new SpecialPrintGridColumn(index, caption, font, columnSize, caption_color);
                    if (deltaPrintTable.Titles != null)
                    {
                        spColumn.Title = deltaPrintTable.Titles[index];
                    }
                    columns.Add(new StandardPrintGridColumn(spColumn, false));
                    index++;
                }
                var linesList = new List<IPrintGridLine>();
                for (int i = 0; i < deltaPrintTable.Values.Count; i++)
                {
                    var l = new StandardPrintGridLine(new SpecialPrintGridLine(
                        deltaPrintTable.Values[i]
                    ));
                    l.SelratiaBackground = i % 2 == 0 ? Constants.EVEN_ROW_COLOR : Constants.ODD_ROW_COLOR;
                    linesList.Add(l);
                }

                // The table title is added to both the element key and the printed caption, which
                // keeps each delta table's key separate.
                printed &= elementPrinter.PrintTable(
                    "DeltaData" + deltaPrintTable.TableTitle,
                    Literals.GetLiteral("DeltaData") + deltaPrintTable.TableTitle, "", columns, linesList
                );
                if (!printed)
                {
                    break;
                }
            }
            return printed;
        }

        /// <summary>
        /// Prints a titled key/value list only if it fits on the current page, advancing the layout
        /// by the list and then one block gap; returns false without drawing anything otherwise.
        /// </summary>
        private bool PrintKeyValuePairs
        (
            string title, KeyValuePairs keyValuePairs, PrintPageEventArgs e
        )
        {
            var repaintableList = new PrintKeyValuePairs(keyValuePairs);
            Size repaintableSize = repaintableList.GetSize();
            // The fit check uses the list height alone, not the title printed above it.
            if (elementPrinter.NeedPageBreak(repaintableSize.Height))
            {
                return false;
            }
            RepaintableTitle repaintableTitle = new RepaintableTitle(Literals.GetLiteral(title));
            elementPrinter.PrintRepaintable(title + ".title", repaintableTitle,
                new Size(e.MarginBounds.Width, repaintableTitle.GetHeight()),
                false);
            elementPrinter.PrintRepaintable(title, repaintableList, repaintableSize, false);
            elementPrinter.IncrementY(ElementPrinter.INTER_BLOCK_GAP);
            return true;
        }
    }
}
