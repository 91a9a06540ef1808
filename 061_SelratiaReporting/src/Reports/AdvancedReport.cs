/*
 * Base XtraReport for the reporting module that carries report settings and loads layouts, with a
 * conversion fallback for report files that fail to load as XML.
 */
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using System;
using System.IO;
using System.Threading.Tasks;
using DevExpress.XtraReports.UI;

namespace Selratia.Reporting.Reports;

public class AdvancedReport : XtraReport
{
    private System.ComponentModel.IContainer components;
    private DetailBand Detail;
    private PageHeaderBand PageHeader;
    private PageFooterBand PageFooter;

    public ReportSettingsImpl ReportSettingsImpl { get; protected init; }

    /// <summary>
    /// Tries a direct XML layout load. If that throws, it logs the error, converts the same stream
    /// through ICodeDomToXmlReportConverter and loads the converted result.
    /// </summary>
    public void LoadLayoutFromXml(Stream stream, bool throwOnError = false)
    {
        try
        {
            base.LoadLayoutFromXml(stream, throwOnError);
        }
        catch(Exception ex)
        {
            ServiceLocator.ObjectFactory.Create<IColibriLogger>().Info("This report file is maybe in the old format - we try to convert it.", ex);
            var converter = ServiceLocator.ObjectFactory.Create<ICodeDomToXmlReportConverter>();
            var timeout = TimeSpan.FromMinutes(2);
            var cts = new System.Threading.CancellationTokenSource(timeout);
            // Blocks the calling thread until conversion finishes; the token cancels it after two
            // minutes, and a failure surfaces as an AggregateException from Result.
            var convertedReport = Task.Run(() => converter.ConvertReportAsync(stream, cts.Token), cts.Token).Result;
            base.LoadLayoutFromXml(convertedReport, throwOnError);
        }
    }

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
        this.Detail = new DetailBand();
        this.PageHeader = new PageHeaderBand();
        this.PageFooter = new PageFooterBand();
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
        // AdvancedReport
        // 
        this.Bands.AddRange(new Band[] {
            this.Detail,
            this.PageHeader,
            this.PageFooter});
        this.Version = "9.2";
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
    }
}
