/*
 * Declares the report-making contract on top of IReportService, with CreateReport overloads for
 * samples, recipes, jobs and QC data. Print and report settings are optional for some subjects,
 * but job and QC-data reports always need print settings.
 */
using Selratia;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.BusinessObject;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Reporting;

public interface IReportMaker: IReportService
{
    void CreateReport(SampleImpl sampleImpl);
    void CreateReport(SampleImpl sampleImpl, PrintSettings standardPrintSettings);
    void CreateReport(SampleImpl sampleImpl, PrintSettings standardPrintSettings, ReportSettingsImpl reportSettingsImpl);
    void CreateReport(RecipeImpl recipeImpl);
    void CreateReport(RecipeImpl recipeImpl, PrintSettings printSettings);
    /// <summary>
    /// Recipe overloads take print settings or report settings, never both together.
    /// </summary>
    void CreateReport(RecipeImpl recipeImpl, ReportSettingsImpl reportSettingsImpl);
    void CreateReport(IJob job, PrintSettings printSettings);
    void CreateReport(IQCData qcData, PrintSettings printSettings);
    void CreateReport(IQCData data, PrintSettings printSettings, ReportSettingsImpl reportSettingsImpl);
}
