/*
 * Builds each page of the QC print from a PrintPage handler: PrintOnePage draws the numbered page
 * header, hands the body area to the shared element printer, and walks the enabled building blocks
 * of the QC print settings in their configured order. Every block printer returns true when its
 * content is finished or empty, and false when something did not fit; PrintOnePage then asks for
 * another page and stops. The element printer remembers which keyed elements are already out, so
 * the next page call replays the same block order and only the unprinted remainder is drawn. The
 * result tables and the trend charts both iterate the standards from PrintedStandards.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Print;
using Selratia.QC.Model;
using Selratia.Report;

namespace Selratia.QC
{
    public partial class QCPrinter
    {
        /// <summary>
        /// Lays out one page of the QC print: the page header, then the building blocks of the QC
        /// print settings in their order, each switched-on block once. A block that does not fit
        /// sets HasMorePages and returns, so it and all later blocks go to the next page (the
        /// element printer remembers what was printed already). The blocks are the job attributes,
        /// the result tables of each standard (one per attribute tab), their trend charts, the job's
        /// custom properties and the statistics tables.
        /// </summary>
        private void PrintOnePage(PrintPageEventArgs printPageEventArgs)
        {
            // The page number comes from the element printer's counter, so it keeps rising across
            // the repeated page calls of one print job.
            int pageNum = elementPrinter.IncrementPageCount();
            var repaintablePageHeader = new RepaintablePageHeader(qcData.Name, icon, pageNum);
            // The header takes the top 70 units of the margin area, the body the rest (as the
            // report printer does).
            var pageHeaderRectangle = new Rectangle(
                printPageEventArgs.MarginBounds.X,
                printPageEventArgs.MarginBounds.Y,
                printPageEventArgs.MarginBounds.Width,
                70 - ElementPrinter.INTER_BLOCK_GAP);
            // Example: with MarginBounds Y 100 and Height 900, the body starts at 170 and is 830
            // high. The header area is 70 minus the block gap high, which leaves that gap between
            // header and body.
            var printRectangle = new Rectangle(
                printPageEventArgs.MarginBounds.X,
                printPageEventArgs.MarginBounds.Y + 70,
                printPageEventArgs.MarginBounds.Width,
                printPageEventArgs.MarginBounds.Height - 70);
            repaintablePageHeader.Repaint(printPageEventArgs.Graphics, pageHeaderRectangle);
            // Init receives the body rectangle, so every block is placed below the header. The
            // last argument is true when the page settings are not in colour.
            elementPrinter.Init(printPageEventArgs.Graphics, printRectangle, !printPageEventArgs.PageSettings.Color);

            // The settings list decides both which blocks print and in what order. The loop
            // restarts from the first block on every page call.
            foreach (PrintBuildingBlock buildingBlock in UserSettings.Instance.PrintSettingsQc.PrintBuildingBlocks)
            {
                if (!buildingBlock.on)
                {
                    continue;
                }

                // A block name that matches none of the branches keeps done true and is passed
                // over.
                bool done = true;
                if (buildingBlock.name == QCPrinterSettingsControl.BUILDING_BLOCK_QC_JOB_ATTRIBUTES)
                {
                    done = PrintKeyValuePairs(QCPrinterSettingsControl.BUILDING_BLOCK_QC_JOB_ATTRIBUTES, GetJobAttributes(), printPageEventArgs);
                }
                else if (buildingBlock.name == QCPrinterSettingsControl.BUILDING_BLOCK_QC_CUSTOM_PROPERTIES)
                {
                    done = PrintKeyValuePairs(QCPrinterSettingsControl.BUILDING_BLOCK_QC_CUSTOM_PROPERTIES, qcData.GetCustomProperties(new KeyValuePairs(), false, true), printPageEventArgs);
                }
                else if (buildingBlock.name == QCPrinterSettingsControl.BUILDING_BLOCK_QC_JOB_RESULTS)
                {
                    done = PrintResultTables(printPageEventArgs);
                }
                else if (buildingBlock.name == QCPrinterSettingsControl.BUILDING_BLOCK_TREND_CHARTS)
                {
                    done = PrintTrendCharts(printPageEventArgs);
                }
                else if (buildingBlock.name == QCPrinterSettingsControl.BUILDING_BLOCK_QC_STATISTICS)
                {
                    done = PrintStatisticsTables(printPageEventArgs);
                }

                // Stopping here leaves all later blocks for the next page, even ones that would
                // have fitted in the remaining space.
                if (!done)
                {
                    printPageEventArgs.HasMorePages = true;
                    return;
                }
            }
            // This is reached only when every enabled block reported done, which ends the print
            // job.
            printPageEventArgs.HasMorePages = false;
        }

        /// <summary>The standards whose results are printed; a recipe result has one, without standard.</summary>
        private IList<IDependentStandard> PrintedStandards()
        {
            var standards = new List<IDependentStandard>();
            if (qcData.IsRecipeResult())
            {
                // For a recipe result, a single null entry stands for the recipe itself. Callers
                // ask for the result of null and use the QC data's name in place of a standard
                // name.
                standards.Add(null);
            }
            else if (qcData.Job != null)
            {
                foreach (IDependentStandard standard in qcData.Job.DependentStandardList)
                {
                    standards.Add(standard);
                }
            }
            // With neither a recipe result nor a job, the list stays empty and the result and
            // chart blocks print nothing.
            return standards;
        }

        private bool PrintResultTables(PrintPageEventArgs e)
        {
            foreach (IDependentStandard standard in PrintedStandards())
            {
                IResult result = qcData.GetResult(standard);
                // A standard without a result is skipped rather than ending the block.
                if (result == null)
                {
                    continue;
                }
                // The grid data is computed once per standard and shared by all of its tabs.
                IList<ResultGridData> data = qcData.GetResultGridData(result, qcData.GetAllLimits(result), -1, null);
                string std = standard == null ? qcData.Name : standard.Name;
                // Each of the MaxTabs attribute tabs is offered as its own table. The first that
                // does not fit stops the whole block, and on the next page the loops start again
                // from the first standard and tab.
                for (int tabIndex = 0; tabIndex < QcDisplayData.MaxTabs; tabIndex++)
                {
                    if (!PrintTable(result, std, tabIndex, data, e))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool PrintTrendCharts(PrintPageEventArgs e)
        {
            // Without a job there are no charts; returning true lets the following blocks print.
            if (qcData.Job == null)
            {
                return true;
            }
            // Each chart takes the full margin width and a fixed 250 units of height, which is
            // also the space tested for a page break.
            var imageSize = new Size(e.MarginBounds.Width, 250);
            foreach (IDependentStandard standard in PrintedStandards())
            {
                IResult result = qcData.GetResult(standard);
                // A chart already recorded under "TrendChart" plus the result's OID is skipped,
                // which lets the block resume after a page break without drawing a chart twice.
                if (result == null || elementPrinter.IsPrinted("TrendChart" + result.OID.ToString()))
                {
                    continue;
                }
                if (elementPrinter.NeedPageBreak(imageSize.Height))
                {
                    // This block starts the element printer's new page itself before reporting
                    // that it is unfinished.
                    elementPrinter.NewPage();
                    return false;
                }
                PrintTrendChart(e, imageSize, Literals.Instance, standard.Name, result, new TrendChartModel(qcData, result), e);
                // The gap keeps consecutive charts apart.
                elementPrinter.IncrementY(ElementPrinter.INTER_BLOCK_GAP);
            }
            return true;
        }

        private bool PrintStatisticsTables(PrintPageEventArgs e)
        {
            if (qcData.Job == null)
            {
                return true;
            }
            // The statistics are recalculated from the QC data on every page call; nothing is kept
            // between calls.
            var displayData = new QcStatisticsDisplayData(qcData);
            List<StatisticsTable> statisticsTables = displayData.CalculateStatisticsTables();
            // Every actual table is paired with every calculated statistics table. The first pair
            // that does not fit stops the block, and the next page starts again from the first
            // pair.
            foreach (QcStatisticsTable table in displayData.ActualTables)
            {
                foreach (StatisticsTable statisticsTable in statisticsTables)
                {
                    if (!PrintStatisticsTable(table, statisticsTable, e))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>The job's own attributes as the QC report lists them.</summary>
        private KeyValuePairs GetJobAttributes()
        {
            // Without a job an empty collection is returned, which PrintKeyValuePairs treats as
            // nothing to print.
            var pairs = new KeyValuePairs();
            if (qcData.Job != null)
            {
                Literals literals = Literals.Instance;
                // Each entry is stored under a fixed key together with its localized label and its
                // value.
                pairs.Put("Name", literals.GetLiteral("Name"), qcData.Job.Name);
                pairs.Put("ID", literals.GetLiteral("ID"), qcData.Job.ID);
                pairs.Put("UserName", literals.GetLiteral("UserName"), qcData.Job.UserName);
                // A job without a status shows an empty value rather than being left out.
                pairs.Put("Status", literals.GetLiteral("Status"), qcData.Job.Status == null ? "" : qcData.Job.Status.Name);
            }
            return pairs;
        }

        private bool PrintKeyValuePairs(string title, KeyValuePairs keyValuePairs, PrintPageEventArgs e)
        {
            // The list is recorded under the title itself. A block already printed on an earlier
            // page, or one with no pairs, therefore counts as done and draws nothing, not even its
            // heading.
            if (elementPrinter.IsPrinted(title) || keyValuePairs.Count == 0)
            {
                return true;
            }
            var repaintableList = new PrintKeyValuePairs(keyValuePairs);
            Size repaintableSize = repaintableList.GetSize();
            // Returning false before anything is drawn leaves the whole block, heading included,
            // for the next page.
            if (elementPrinter.NeedPageBreak(repaintableSize.Height))
            {
                return false;
            }
            var repaintableTitle = new RepaintableTitle(Literals.Instance.GetLiteral(title));
            // The heading is keyed as the title plus ".title" so it does not collide with the
            // list's key, and it spans the full margin width.
            elementPrinter.PrintRepaintable(title + ".title", repaintableTitle, new Size(e.MarginBounds.Width, repaintableTitle.GetHeight()), false);
            elementPrinter.PrintRepaintable(title, repaintableList, repaintableSize, false);
            elementPrinter.IncrementY(ElementPrinter.INTER_BLOCK_GAP);
            return true;
        }
    }
}
