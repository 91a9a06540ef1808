/*
 * Holds the layout settings of a job report as a set of typed DataSets. Each one is stored as a
 * compressed string in one column of the single JobReportSettings row, and that row lives in a
 * DataSet decompressed from the base class's Blob. Every section property decompresses its column
 * on first read, or builds a default when the column is null, and caches the result; callers edit
 * these cached DataSets. Apply compresses each section back into its column before calling
 * base.Apply, and Save runs Apply first, so the row reflects edits only after one of these calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;
using Selratia.Services.Compressors;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;

namespace Selratia.BusinessObject;

public class JobReportSettingsImpl : ReportImpl
{
    /// <summary>
    /// Filled on first read of JobReportSettingsDs; the section fields below are likewise filled on
    /// first read of their property and never reset in this class.
    /// </summary>
    private JobReportSettingsDS jobReportSettingsDs;
    private JobReportSettingsDS.JobReportSettingsRow jobReportSettingsRow;
    private KeyValuePairsSettingsDS jobAttributesSettings;
    private KeyValuePairsSettingsDS customPropertiesSettings;
    private TableSettingsDS _statisticsSettings;
    private TableSettingsDS qcResultsSettings;
    private TrendChartSettingsDS trendChartSettings;
    private HoeckerPlotSettingsDS hoeckerPlotSettings;
    private ImageSettingsDS imageSettings;
    private SpectrumChartSettingsDS spectrumChartSettings;

    public JobReportSettingsImpl()
        : base(ReportTypeEnum.JobReport)
    {
    }

    public JobReportSettingsImpl(ReportSettingsDS reportSettingsDs, ReportSettingsDS.ReportSettingsRow reportSettingsRow)
        : base(reportSettingsDs, reportSettingsRow)
    {
    }

    public JobReportSettingsImpl(ReportSettingsDS.ReportSettingsRow reportSettingsRow)
        : base(reportSettingsRow)
    {
    }

    public JobReportSettingsImpl(Guid folderOID)
        : base(folderOID, ReportTypeEnum.JobReport)
    {
    }

    public JobReportSettingsImpl(ReportSettingsDS reportSettingsDs)
        : base(reportSettingsDs, ReportTypeEnum.JobReport)
    {
    }

    public JobReportSettingsImpl(ReportSettingsImpl reportSettingsImpl)
        : base(reportSettingsImpl)
    {
    }

    public JobReportSettingsImpl(string compressedString) : base(compressedString, ReportTypeEnum.JobReport)
    {
    }

    /// <summary>
    /// Decompressed from Blob once; later reads return the cached instance, so a Blob change after
    /// the first read is not seen here. A null Blob gives an empty DataSet, whose row is then
    /// created by JobReportSettingsRow.
    /// </summary>
    public JobReportSettingsDS JobReportSettingsDs
    {
        get
        {
            if (jobReportSettingsDs is not null)
                return jobReportSettingsDs;

            string blob = this.Blob;
            jobReportSettingsDs = blob is null
                ? new JobReportSettingsDS()
                : StreamCompressor.DeCompressToDataSet<JobReportSettingsDS>(blob);

            return jobReportSettingsDs;
        }
    }

    public KeyValuePairsSettingsDS CustomPropertiesSettings
    {
        get
        {
            if (customPropertiesSettings is not null)
                return customPropertiesSettings;

            // The null check goes through JobReportSettingsRow, which ensures row 0 exists, so
            // JobReportSettings[0] in the decompress branch refers to that same row; the same
            // pattern holds for every section below.
            customPropertiesSettings = JobReportSettingsRow.IsCustomPropertiesNull()
                ? new KeyValuePairsSettingsDS()
                : StreamCompressor.DeCompressToDataSet<KeyValuePairsSettingsDS>(JobReportSettingsDs.JobReportSettings[0].CustomProperties);

            return customPropertiesSettings;
        }
    }

    public KeyValuePairsSettingsDS JobAttributesSettings
    {
        get
        {
            if (jobAttributesSettings is not null)
                return jobAttributesSettings;

            jobAttributesSettings = JobReportSettingsRow.IsJobAttributesNull()
                ? new KeyValuePairsSettingsDS()
                : StreamCompressor.DeCompressToDataSet<KeyValuePairsSettingsDS>(JobReportSettingsDs.JobReportSettings[0].JobAttributes);

            return jobAttributesSettings;
        }
    }

    public TableSettingsDS StatisticsSettings
    {
        get
        {
            if (_statisticsSettings is not null)
                return _statisticsSettings;

            _statisticsSettings = JobReportSettingsRow.IsStatisticsNull()
                ? new TableSettingsDS()
                : StreamCompressor.DeCompressToDataSet<TableSettingsDS>(JobReportSettingsDs.JobReportSettings[0].Statistics);

            return _statisticsSettings;
        }
    }

    public TableSettingsDS QCResultsSettings
    {
        get
        {
            if (qcResultsSettings is not null)
                return qcResultsSettings;

            qcResultsSettings = JobReportSettingsRow.IsQCResultsNull()
                ? new TableSettingsDS()
                : StreamCompressor.DeCompressToDataSet<TableSettingsDS>(JobReportSettingsDs.JobReportSettings[0].QCResults);

            return qcResultsSettings;
        }
    }

    public TrendChartSettingsDS TrendChartSettings
    {
        get
        {
            if (trendChartSettings is not null)
                return trendChartSettings;

            // A trend chart with no stored settings defaults to one attribute row, the dE limit
            // attribute, switched on.
            if (JobReportSettingsRow.IsTrendChartNull())
            {
                trendChartSettings = new TrendChartSettingsDS();
                trendChartSettings.Attributes.AddAttributesRow(LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE), true);
            }
            else
            {
                trendChartSettings = StreamCompressor.DeCompressToDataSet<TrendChartSettingsDS>(JobReportSettingsDs.JobReportSettings[0].TrendChart);
            }

            return trendChartSettings;
        }
    }

    public HoeckerPlotSettingsDS HoeckerPlotSettings
    {
        get
        {
            if (hoeckerPlotSettings is not null)
                return hoeckerPlotSettings;

            if (!JobReportSettingsRow.IsHoeckerPlotNull())
            {
                hoeckerPlotSettings = StreamCompressor.DeCompressToDataSet<HoeckerPlotSettingsDS>(JobReportSettingsDs.JobReportSettings[0].HoeckerPlot);
            }
            else
            {
                hoeckerPlotSettings = new HoeckerPlotSettingsDS();
                // Unlike the trend chart default, the Hoecker plot's default dE attribute name
                // carries a "LIMIT_" prefix.
                hoeckerPlotSettings.Attributes.AddAttributesRow("LIMIT_" + LimitAttribute.AttributeName(LimitAttribute.AttributeIndex.dE), true);
            }

            return hoeckerPlotSettings;
        }
    }

    /// <summary>
    /// Returns the first settings row. When the table is empty, it first adds one with a new
    /// sequential GUID key and every section column null, and every section getter relies on this
    /// to find row 0.
    /// </summary>
    public JobReportSettingsDS.JobReportSettingsRow JobReportSettingsRow
    {
        get
        {
            if (jobReportSettingsRow is not null)
                return jobReportSettingsRow;

            if (JobReportSettingsDs.JobReportSettings.Rows.Count <= 0)
                jobReportSettingsRow = JobReportSettingsDs.JobReportSettings.AddJobReportSettingsRow(
                    SequentialGuidCreator.NewGuid(), null,
                    null, null, null, null, null, null, null, null);
            else
            {
                jobReportSettingsRow = (JobReportSettingsDS.JobReportSettingsRow)JobReportSettingsDs.JobReportSettings.Rows[0];
            }

            return jobReportSettingsRow;
        }
    }

    /// <summary>
    /// False when the trend chart has no settings row or its GroupByBreakdowns column is null;
    /// reading TrendChartSettings here may create and cache its default.
    /// </summary>
    public bool GroupByBreakdowns => TrendChartSettings.TrendChartSettings.Count > 0 && !TrendChartSettings.TrendChartSettings[0].IsGroupByBreakdownsNull() && TrendChartSettings.TrendChartSettings[0].GroupByBreakdowns;

    /// <summary>
    /// Exposes the cached job settings DataSet, the same instance the section properties read their
    /// columns from.
    /// </summary>
    public override DataSet ReportDataSet => JobReportSettingsDs;

    /// <summary>
    /// Reading each section property builds its default if it was never loaded, so after Apply
    /// every section column holds a compressed DataSet rather than null.
    /// </summary>
    public override void Apply()
    {
        JobReportSettingsRow.JobAttributes = StreamCompressor.Compress(JobAttributesSettings);
        JobReportSettingsRow.CustomProperties = StreamCompressor.Compress(CustomPropertiesSettings);
        JobReportSettingsRow.Statistics = StreamCompressor.Compress(StatisticsSettings);
        JobReportSettingsRow.QCResults = StreamCompressor.Compress(QCResultsSettings);
        JobReportSettingsRow.TrendChart = StreamCompressor.Compress(TrendChartSettings);
        JobReportSettingsRow.HoeckerPlot = StreamCompressor.Compress(HoeckerPlotSettings);
        JobReportSettingsRow.Image = StreamCompressor.Compress(ImageSettings);
        JobReportSettingsRow.SpectrumChart = StreamCompressor.Compress(SpectrumChartSettings);

        base.Apply();
    }

    public override void Save()
    {
        // Apply runs first so the columns carry the cached section edits before base.Save.
        Apply();
        base.Save();
    }

    /// <summary>
    /// Adds the image referenced by the first image settings row, if there is one, to the OIDs from
    /// the base; rows after the first are not considered.
    /// </summary>
    public override List<Guid> GetImageOIDs()
    {
        List<Guid> oids = base.GetImageOIDs();

        if (ImageSettings.ImageSettings.Count > 0)
        {
            oids.Add(ImageSettings.ImageSettings[0].Image_OID);
        }

        return oids;
    }

    public ImageSettingsDS ImageSettings
    {
        get
        {
            if (imageSettings is not null)
                return imageSettings;

            imageSettings = JobReportSettingsRow.IsImageNull()
                ? new ImageSettingsDS()
                : StreamCompressor.DeCompressToDataSet<ImageSettingsDS>(JobReportSettingsDs.JobReportSettings[0].Image);

            return imageSettings;
        }
    }

    public SpectrumChartSettingsDS SpectrumChartSettings
    {
        get
        {
            if (spectrumChartSettings is not null)
                return spectrumChartSettings;

            spectrumChartSettings = JobReportSettingsRow.IsSpectrumChartNull()
                ? new SpectrumChartSettingsDS()
                : StreamCompressor.DeCompressToDataSet<SpectrumChartSettingsDS>(JobReportSettingsDs.JobReportSettings[0].SpectrumChart);

            return spectrumChartSettings;
        }
    }
}
