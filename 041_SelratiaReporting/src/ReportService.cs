/*
 * Exposes report creation through the reporting service interfaces. Sample, recipe and QC requests
 * are passed one to one to the static ReportCreator, which handles the template checks, the
 * warnings and the preview or print. The color match path stays in this class. It resolves
 * template settings by foreign key, builds an AdvancedRecipeReport and returns the report as a PDF
 * in memory rather than showing it.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Services;
using Selratia.Reporting.Reports;
using Selratia.Reporting.Windows.Reports;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.ComponentModel;

namespace Selratia.Reporting;

public class ReportService : IReportService, IReportMaker, IReportViewer
{
    #region Standard Report
    /// <summary>
    /// Uses the sample's own template with the user's standard print settings, with no template
    /// lookup.
    /// </summary>
    public void CreateReport(
        SampleImpl sampleImpl
        )
    {
        ReportCreator.CreateReport(sampleImpl);
    }

    /// <summary>
    /// Create and print a report with standard <see 
    /// cref="PrintSettings">PrintSettings</see>.
    /// Es wird kein Ausdruck erstellt, wenn die Druckoptionen auf "Nie" 
    /// eingestellt sind.
    /// </summary>
    public void CreateReport(
        SampleImpl sampleImpl,
        Selratia.Biz.LocalSettings.PrintSettings standardPrintSettings
        )
    {
        ReportCreator.CreateReport(sampleImpl, standardPrintSettings);
    }

    /// <summary>
    /// Create and print a report with standard <see cref="PrintSettings">PrintSettings</see>.
    /// </summary>
    public void CreateReport(
        SampleImpl sampleImpl,
        Selratia.Biz.LocalSettings.PrintSettings standardPrintSettings,
        ReportSettingsImpl reportSettingsImpl
        )
    {
        ReportCreator.CreateReport(sampleImpl, standardPrintSettings, reportSettingsImpl);
    }
    #endregion Standard Report

    #region Recipe Report
    /// <summary>
    /// Uses the recipe's own template with the user's recipe print settings.
    /// </summary>
    public void CreateReport(
        RecipeImpl recipeImpl
        )
    {
        ReportCreator.CreateReport(recipeImpl);
    }

    public void CreateReport(
        RecipeImpl recipeImpl,
        Selratia.Biz.LocalSettings.PrintSettings printSettings
        )
    {
        ReportCreator.CreateReport(recipeImpl, printSettings);
    }

    public void CreateReport(
        RecipeImpl recipeImpl,
        ReportSettingsImpl reportSettingsImpl
        )
    {
        ReportCreator.CreateReport(recipeImpl, reportSettingsImpl);
    }
    #endregion Recipe Report

    #region Color Check Report
    /// <summary>
    /// The job is wrapped as QC data before the report is built.
    /// </summary>
    public void CreateReport(
        Selratia.Biz.Interfaces.IJob job,
        Selratia.Biz.LocalSettings.PrintSettings printSettings
        )
    {
        ReportCreator.CreateReport(job, printSettings);
    }

    /// <summary>
    /// Null print settings or an empty template OID let the job choose its template, and the result
    /// is previewed.
    /// </summary>
    public void CreateReport(
        Selratia.Biz.Interfaces.IQCData qcData,
        Selratia.Biz.LocalSettings.PrintSettings printSettings
        )
    {
        ReportCreator.CreateReport(qcData, printSettings);
    }

    public void CreateReport(
        Selratia.Biz.Interfaces.IQCData data,
        Selratia.Biz.LocalSettings.PrintSettings printSettings,
        ReportSettingsImpl reportSettingsImpl
        )
    {
        ReportCreator.CreateReport(data, printSettings, reportSettingsImpl);
    }
    #endregion

    #region ColorMatch Report
    /// <summary>
    /// Nothing is previewed or printed here. The caller receives a new MemoryStream containing the
    /// PDF export, owns it and must dispose it.
    /// </summary>
    public MemoryStream CreateReport(IRecipeData recipeData, Guid foreignKey)
    {
        var report = GetAdvancedReport(recipeData, foreignKey);

        MemoryStream memoryStream = new MemoryStream();
        report.ExportToPdf(memoryStream);

        return memoryStream;
    }

    /// <summary>
    /// show preview of the recipe report with the report settings assigned to the recipe and no 
    /// formula.
    /// </summary>
    /// <param name="recipeImpl"></param>
    public void ShowPreview(RecipeImpl recipeImpl)
    {
        ReportCreator.ShowPreview(recipeImpl);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Resolves the settings in three tiers: by the given foreign key, then by the default color
    /// match template OID, then the report's built-in layout. A settings object that exists but has
    /// an empty ReportSettings collection counts as missing. For example, a key whose collection
    /// count is 0 moves on to the default template.
    /// </summary>
    private static AdvancedRecipeReport GetAdvancedReport(IRecipeData recipeData, Guid foreignKey)
    {
        var reportSettingsBO = ReportSettingsBO.GetReportSettingsByForeignKey(foreignKey);

        //falls nichts zugeführt wurde versuche es mit den Defaultsettings
        if (reportSettingsBO?.ReportSettings == null || reportSettingsBO.ReportSettings.Count == 0)
        {
            reportSettingsBO = ReportSettingsBO.GetReportSettingsByForeignKey(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);          
        }

        //falls noch nichts zugeführt wurde oder gefunden wurde nutze den programminternen Standard

        if (reportSettingsBO?.ReportSettings == null || reportSettingsBO.ReportSettings.Count == 0)
        {
            // This constructor receives no settings, so the report uses its own built-in layout.
            return new AdvancedRecipeReport(new BindingList<IRecipeData> { recipeData }, WinFormsDataSourceProvider.Factory<IRecipeData>());
        }

        // The business object found in the first or second tier is wrapped in ReportSettingsImpl
        // for the report.
        return new AdvancedRecipeReport(new BindingList<IRecipeData> { recipeData }, new ReportSettingsImpl(reportSettingsBO), WinFormsDataSourceProvider.Factory<IRecipeData>());
    }
    #endregion
}
