/*
 * Builds a report section of colour-coordinate tables for a standard's spectrum measurement.
 * CreateSubreport first gathers the calculation conditions from the standard's limits. If there
 * are no limits, it builds one condition from the first blob's illuminant and observer. For each
 * condition it adds a bold italic caption and then one table per table-settings row. Each table
 * takes its columns from that row's attribute rows, sorted by Index, and its rows from
 * CreateCoordinateRows: first for the main measurement, then for each dependent standard's
 * breakdown level. The running reportContentHeight places each control below the previous one and
 * is the basis of ReportContentHeight.
 */
using System.Collections.Generic;
using Selratia.Biz.Spectrum;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Colorimetry;
using System.Data;
using System.Globalization;
using XR = DevExpress.XtraReports.UI;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;

namespace Selratia.Reporting.Subreports
{
    public class ColorCoordinatesSubreport : Subreport
    {
        /// <summary>
        /// Full catalog of selectable columns: the Name info column; L, a, b, C and h and their _e
        /// variants; X, Y and Z and their _e variants; and a CONTRAST column in the transparency
        /// group. Each column names its attribute through ColorCoordinateImpl.AttributeName.
        /// </summary>
        public static readonly Selratia.QC.Model.QCTableColumn[] COLOR_COORDINATES_ATTRIBUTES = {
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.INFO, 0, "Name", Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.L), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.a), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.b), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.C), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.h), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.lStar_e), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.aStar_e), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.bStar_e), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.C_e), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.h_e), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.X), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.Y), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 1, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.Z), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.X_e), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.Y_e), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 3, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.Z_e), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.TRANSPARENCY, 4, "CONTRAST", Selratia.QC.Model.QC_ATTRIBUTE_TYPE.OTHER)
        };

        /// <summary>
        /// Default column set: the same Name, L, a, b, C and h entries that open
        /// COLOR_COORDINATES_ATTRIBUTES.
        /// </summary>
        public static readonly Selratia.QC.Model.QCTableColumn[] COLOR_COORDINATES_DEFAULT_ATTRIBUTES = {
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.INFO, 0, "Name", Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.L), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.a), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.b), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.C), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD),
            new Selratia.QC.Model.QCTableColumn(Selratia.QC.Model.QC_PARAMETER_GROUP.COLOR_COORDINATE, 0, Biz.Spectrum.ColorCoordinateImpl.AttributeName(Biz.Spectrum.ColorCoordinateImpl.ColorCoordinate.h), Selratia.QC.Model.QC_ATTRIBUTE_TYPE.COORD)
        };

        /// <summary>
        /// The measurement whose Sample is read as the standard. Its own spectra supply the first
        /// rows of every table, and its SpectrumConditions select the matching measurement of each
        /// dependent standard.
        /// </summary>
        private readonly ISpectrumMeas spectrumMeas;
        /// <summary>
        /// Per-table column layout: each Table row owns attribute rows that give the key, Index
        /// order, width, auto-width flag and rounding precision. The constructor replaces the
        /// initializer's empty dataset.
        /// </summary>
        private readonly TableSettingsDS tableSettingsDs = new TableSettingsDS();
        /// <summary>
        /// Vertical offset where the next caption or table goes. CreateSubreport resets it to 0
        /// before laying anything out.
        /// </summary>
        private int reportContentHeight;

        public ColorCoordinatesSubreport(IBuildingBlock buildingBlock, ISpectrumMeas spectrumMeas, TableSettingsDS tableSettingsDs)
        {
            this.spectrumMeas = spectrumMeas;
            this.tableSettingsDs = tableSettingsDs;
            this.buildingBlock = buildingBlock;
        }

        public override void CreateSubreport()
        {
            base.CreateSubreport();

            reportContentHeight = 0;
            // Width shared by captions and tables: the content width less ImageSpacing on each
            // side, e.g. 600 - 2 × 10 = 580.
            int min = ReportContentWidth - (ImageSpacing * 2);
            // The cast requires the measured sample to be an IStandard; any other sample type
            // throws InvalidCastException here.
            IStandard standard = (IStandard)spectrumMeas.Sample;
            List<ICoordCalcCondition> coordcalcConditions = new List<ICoordCalcCondition>();

            // One condition per limit, in limit order. Duplicate conditions are kept, so each one
            // yields its own caption and tables.
            foreach (ILimit limit in standard.Limits)
            {
                coordcalcConditions.Add(limit.CoordCalcCondition);
            }

            // With no limits, a single condition is built from the first blob's illuminant and
            // observer, so Blob must hold at least one entry at this point.
            if (coordcalcConditions.Count == 0)
            {
                StdIlluminantObserver StdIlluminantObserver = standard.BlobSampleDS.Blob[0].GetStdIlluminantObserver();
                CoordCalcConditionImpl coordCalcCondition = new CoordCalcConditionImpl(new IlluminantObserverImpl((string)StdIlluminantObserver.Illuminant, (int)StdIlluminantObserver.Observer));
                coordcalcConditions.Add(coordCalcCondition);
            }

            foreach (ICoordCalcCondition coordCalcCondition in coordcalcConditions)
            {
                string caption = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("CIELab") + " " + coordCalcCondition.DisplayString;
                DevExpress.XtraReports.UI.XRLabel captionLabel = new DevExpress.XtraReports.UI.XRLabel();
                {
                    var withBlock = captionLabel;
                    withBlock.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 10, 0, 96);
                    withBlock.Font = new System.Drawing.Font(DefaultFont.FontFamily, DefaultFont.Size, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
                    withBlock.Text = caption;
                    withBlock.Location = new System.Drawing.Point(5, reportContentHeight);
                    withBlock.Width = min;
                }

                detail.Controls.Add(captionLabel);
                // Moves down past the caption by one and a half font heights plus ImageSpacing.
                // With integer division, a 15-pixel font and spacing 10 give 15 + 7 + 10 = 32.
                reportContentHeight += DefaultFont.Height + (DefaultFont.Height / 2) + ImageSpacing;

                foreach (TableSettingsDS.TableRow tableRow in tableSettingsDs.Table)
                {
                    tableSettingsDs.Attribute.DefaultView.Sort = "Index DESC";
                    TableSettingsDS.AttributeRow[] attributeRows = tableRow.GetAttributeRows();
                    List<string> tableHeaders = new List<string>(attributeRows.Length);
                    List<decimal> columnWidths = new List<decimal>(attributeRows.Length);
                    List<bool> autoWidths = new List<bool>(attributeRows.Length);
                    List<TableCellRenderer[]> tableCells = new List<TableCellRenderer[]>();

                    bool sorted = true;

                    // Sorts attributeRows ascending by Index. Each pass swaps the first
                    // out-of-order neighbours and starts again, and the loop ends on a pass with
                    // no swap, e.g. Index 3,1,2 becomes 1,3,2 and then 1,2,3.
                    while (sorted)
                    {
                        sorted = false;

                        for (int i = 0; i < attributeRows.Length - 1; i++)
                        {
                            if (attributeRows[i].Index > attributeRows[i + 1].Index)
                            {
                                TableSettingsDS.AttributeRow tempAttributeRow = attributeRows[i];
                                attributeRows[i] = attributeRows[i + 1];
                                attributeRows[i + 1] = tempAttributeRow;
                                sorted = true;
                                break;
                            }
                        }
                    }

                    // Headers, widths and auto-width flags stay aligned with the sorted column
                    // order. A key unknown to QCTableColumn gets its localized literal as the
                    // header, and a missing AutoWidth value counts as auto width.
                    foreach (TableSettingsDS.AttributeRow attributeRow in attributeRows)
                    {
                        Selratia.Print.IPrintGridColumn printGridCol = Selratia.QC.Model.QCTableColumn.GetByKey(attributeRow.Key);
                        tableHeaders.Add(printGridCol != null ? printGridCol.ColumnCaption : Selratia.Localization.Abstractions.Literals.Instance.GetLiteral(attributeRow.Key));
                        columnWidths.Add(attributeRow.Width);
                        autoWidths.Add(attributeRow.IsAutoWidthNull() || attributeRow.AutoWidth);
                    }

                    IEnumerator<IDependentStandard> breakdownLevelEnum = standard.BreakdownLevelEnum;
                    ISpectrumConditions measCond = spectrumMeas.SpectrumConditions;

                    IList<DataRow> rows = new List<DataRow>();
                    bool hasBreakdown = false;

                    // Each dependent standard adds rows whose names start with its breakdown
                    // level, e.g. "50% " before the spectrum name. A level with no measurement for
                    // measCond adds no rows but still sets hasBreakdown.
                    while (breakdownLevelEnum.MoveNext())
                    {
                        IDependentStandard dependentStandard = breakdownLevelEnum.Current;
                        double breakdownLevel = dependentStandard.BreakdownLevel;

                        foreach (DataRow row in CreateCoordinateRows(breakdownLevel.ToString() + "%", dependentStandard.SpectrumMeasCollection.GetMeasurement(measCond), coordCalcCondition))
                        {
                            rows.Add(row);
                        }

                        hasBreakdown = true;
                    }

                    // The main measurement is labelled "100%" only when some breakdown level
                    // exists. Otherwise the prefix is empty, so its names start with a space.
                    IList<DataRow> tempRows = CreateCoordinateRows(hasBreakdown ? "100%" : "", spectrumMeas, coordCalcCondition);
                    int insertPosition = 0;

                    // Inserting at a rising position puts the main measurement's rows ahead of all
                    // breakdown rows and keeps their order, e.g. main M1, M2 and breakdown B1 give
                    // M1, M2, B1.
                    foreach (DataRow row in tempRows)
                    {
                        rows.Insert(insertPosition++, row);
                    }

                    foreach (DataRow row in rows)
                    {
                        // One cell per sorted attribute column, filled in the same order as
                        // tableHeaders.
                        TableCellRenderer[] tableRow2 = new TableCellRenderer[attributeRows.Length];

                        for (int columnIndex = 0; columnIndex < attributeRows.Length; columnIndex++)
                        {
                            // If the key is unknown, printGridCol is null. The resulting exception
                            // is caught below, and the catch block then leaves the cell empty.
                            Selratia.Print.IPrintGridColumn printGridCol = Selratia.QC.Model.QCTableColumn.GetByKey(attributeRows[columnIndex].Key);

                            try
                            {
                                // Numeric values are parsed from the row text and rounded to the
                                // column's Precision. System.Math.Round on decimal rounds
                                // midpoints to even, so at precision 2, 52.3478 gives 52.35 and
                                // 2.345 gives 2.34.
                                decimal roundedValue = decimal.Parse(row[printGridCol.ColumnName].ToString());
                                roundedValue = System.Math.Round(roundedValue, attributeRows[columnIndex].Precision);
                                tableRow2[columnIndex] = new TableCellRenderer(roundedValue.ToString(CultureInfo.CurrentCulture), DefaultFont, CellType.STRING);
                            }
                            catch
                            {
                                // A known column whose value does not parse as a decimal, such as
                                // Name, is shown as its raw text without rounding.
                                tableRow2[columnIndex] = new TableCellRenderer(printGridCol != null ? row[printGridCol.ColumnName].ToString() : "", DefaultFont, CellType.STRING);
                            }
                        }

                        tableCells.Add(tableRow2);
                    }

                    // Position and styling must be set before CreateTable, because the Height that
                    // CreateTable produces is what moves the layout down afterwards.
                    TableRenderer tableRenderer = new TableRenderer(ReportImpl.ReportDs.Borders, tableHeaders, columnWidths, autoWidths, tableCells);
                    {
                        var withBlock = tableRenderer;
                        withBlock.EffectiveWidth = min;
                        withBlock.DefaultFont = DefaultFont;
                        withBlock.AlternatingRowForeground = ReportImpl.TableAlternatingRowForeground;
                        withBlock.AlternatingRowBackground = ReportImpl.TableAlternatingRowBackground;
                        withBlock.HeaderForeground = ReportImpl.TableHeaderForeground;
                        withBlock.HeaderBackground = ReportImpl.TableHeaderBackground;
                        withBlock.Location = new System.Drawing.Point(5, reportContentHeight);
                        withBlock.CreateTable();
                    }

                    detail.Controls.Add(tableRenderer);
                    // The next caption or table starts ImageSpacing below this table.
                    reportContentHeight = reportContentHeight + tableRenderer.Height + ImageSpacing;
                }
            }
        }

        /// <summary>
        /// Adds one more ImageSpacing below the last table, so the value reflects the layout only
        /// after CreateSubreport has run.
        /// </summary>
        public override int ReportContentHeight
        {
            get
            {
                return reportContentHeight + ImageSpacing;
            }
        }

        /// <summary>
        /// Turns each over-white spectrum of a measurement into one coordinate row computed under
        /// coordCalcCondition, using the default white base and colour depth. It adds contrast from
        /// the over-black spectrum with the same Sequence and names the row "name spectrumName". A
        /// null measurement yields an empty list, so callers can pass a missing breakdown
        /// measurement straight through.
        /// </summary>
        private IList<DataRow> CreateCoordinateRows(string name, ISpectrumMeas measurement, ICoordCalcCondition coordCalcCondition)
        {
            List<DataRow> newList = new List<DataRow>();

            if (measurement == null)
                return newList;

            IEnumerator<ISpectrumLegacy> measEnum = measurement.OverWhiteSpectrum.SpectrumEnum;
            ISpectrumCollection spectralCollection = measurement.OverBlackSpectrum;

            while (measEnum.MoveNext())
            {
                ISpectrumLegacy whiteSpectrum = measEnum.Current;
                string whiteAxisMeasName = measEnum.Current.Name;
                double[] yData = whiteSpectrum.YData;
                SpectrumDescriptorImpl SpectrumDescriptor = new SpectrumDescriptorImpl(whiteSpectrum);
                ICoordCalcCondition _calcConditions = coordCalcCondition;
                double[] _whitebase = Selratia.Domain.Constants.Constants.DEFAULT_WHITEBASE();
                ColorDepthLevel _depth = ColorDepthLevel.DEFAULT;
                ISpectrumConditions spectrumConditions = whiteSpectrum.SpectrumConditions;
                // The bandpass state defaults to 0 when the spectrum carries no conditions, and it
                // is passed on cast to BandpassCorrectedState.
                int bandpassCorrected = 0;

                if (spectrumConditions != null)
                {
                    bandpassCorrected = (int)spectrumConditions.GetBandpassCorrected();
                }

                ColorCoordinateImpl colorCoordinates = new ColorCoordinateImpl(yData, (ISpectrumDescriptor)SpectrumDescriptor, _calcConditions, _whitebase, _depth, (Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState)bandpassCorrected);
                // The black spectrum is matched to the white one by Sequence, not by its position
                // in the collection.
                ISpectrumLegacy blackSpectrum = spectralCollection.GetSpectrum(whiteSpectrum.Sequence);
                colorCoordinates.CalculateContrast(whiteSpectrum, blackSpectrum, coordCalcCondition);
                DataRow newRow = colorCoordinates.ColorCoordinateRow;
                // The Name column is added to the row's own table before the row can hold a name.
                newRow.Table.Columns.Add("Name");
                newRow["Name"] = name + " " + whiteAxisMeasName;
                newList.Add(newRow);
            }

            return newList;
        }
    }
}
