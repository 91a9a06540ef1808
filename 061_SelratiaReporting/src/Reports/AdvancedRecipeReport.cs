/*
 * Builds a DevExpress report for recipe data. Its layout comes from a caller stream, else from the
 * stored report design in the settings, else from an embedded default template. Every constructor
 * chains into the full one, which sets the settings, creates the base bands, loads the layout over
 * them and finally wraps the data as DataSource.
 */
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.Reporting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Selratia.Reporting.Reports;

public class AdvancedRecipeReport : AdvancedReport
{
    /// <summary>
    /// Passed to every layout load so that a template that fails to deserialize throws, which is
    /// what lets AdvancedReport.LoadLayoutFromXml try its conversion fallback.
    /// </summary>
    private const bool ThrowOnError = true;
    private const string DefaultTemplateResourceName = "Colibri.Reporting.Reports.DefaultRecipeReportXml.repx";

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraReports.UI.DetailBand Detail;
    private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
    private DevExpress.XtraReports.UI.PageFooterBand PageFooter;

    public AdvancedRecipeReport(Func<IList<IRecipeData>, object> createDataSource = null)
        : this([], createDataSource)
    {
    }

    public AdvancedRecipeReport(BindingList<IRecipeData> data, Func<IList<IRecipeData>, object> createDataSource = null)
        : this(data, new ReportSettingsImpl(ReportTypeEnum.AdvancedRecipeReport), createDataSource)
    {
    }

    public AdvancedRecipeReport(ReportSettingsImpl reportSettingsImpl, Func<IList<IRecipeData>, object> createDataSource = null)
        : this([], reportSettingsImpl, createDataSource)
    {
    }

    public AdvancedRecipeReport(BindingList<IRecipeData> data, ReportSettingsImpl reportSettingsImpl, Func<IList<IRecipeData>, object> createDataSource = null)
        : this(data, reportSettingsImpl, null, createDataSource)
    {
    }

    public AdvancedRecipeReport(Stream stream, Func<IList<IRecipeData>, object> createDataSource = null)
        : this([], new ReportSettingsImpl(ReportTypeEnum.AdvancedRecipeReport), stream, createDataSource)
    {
    }

    /// <summary>
    /// Settings are assigned first because choosing the template stream reads ReportSettingsImpl,
    /// and the data source is set last, after the layout has loaded.
    /// </summary>
    public AdvancedRecipeReport(BindingList<IRecipeData> data, ReportSettingsImpl reportSettingsImpl, Stream stream, Func<IList<IRecipeData>, object> createDataSource = null)
    {
        ReportSettingsImpl = reportSettingsImpl;
        InitializeComponent();
        InitReportTemplate(stream);
        // Without a factory, the rows are wrapped in a BindingListDataSource.
        createDataSource ??= list => new BindingListDataSource<IRecipeData>(list);
        DataSource = createDataSource(data);
    }

    /// <summary>
    /// Disposes only a stream it opened itself; a caller-supplied stream stays open and remains the
    /// caller's to dispose.
    /// </summary>
    private void InitReportTemplate(Stream stream)
    {
        var streamProvided = stream != null;
        if (!streamProvided)
        {
            stream = GetReportTemplateSerializationDataStream();
        }

        // GetManifestResourceStream returns null when no resource has that name, which ends here.
        if (stream == null)
        {
            throw new Exception("Could not load recipe report template serialization data.");
        }

        LoadLayoutFromXml(stream, ThrowOnError);
        if (!streamProvided)
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// A null settings object, a null row or a null design column each select the embedded
    /// resource; otherwise the stored design bytes are read from memory.
    /// </summary>
    private Stream GetReportTemplateSerializationDataStream() =>
        ReportSettingsImpl?.ReportSettingsRow == null || ReportSettingsImpl.ReportSettingsRow.IsReportDesignNull()
            ? Assembly.GetExecutingAssembly().GetManifestResourceStream(DefaultTemplateResourceName)
            : new MemoryStream(ReportSettingsImpl.ReportSettingsRow.ReportDesign);

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.Detail = new DevExpress.XtraReports.UI.DetailBand();
        this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
        this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        // 
        // Detail
        // 
        this.Detail.Name = "Detail";
        this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
        this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
        // 
        // PageHeader
        // 
        this.PageHeader.Height = 30;
        this.PageHeader.Name = "PageHeader";
        this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
        this.PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
        // 
        // PageFooter
        // 
        this.PageFooter.Height = 30;
        this.PageFooter.Name = "PageFooter";
        this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
        this.PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
        // 
        // AdvancedRecipeReport
        // 
        this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.PageHeader,
            this.PageFooter});
        this.Version = "9.2";
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
    }
}
