/*
 * Produces recipe reports as in-memory PDFs. CreateReport resolves the report settings, falling
 * back to the default template, builds the report once and then exports it with up to five
 * attempts and growing pauses. Preview and the older CreateReport overloads throw
 * NotSupportedException.
 */
using System;
using System.Threading;
using Selratia.BusinessObject;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Services;
using System.IO;
using Selratia.Reporting.Reports;
using DevExpress.XtraPrinting;

namespace Selratia.Reporting;

internal class WebReportService : IReportService, IReportViewer, IReportMaker
{
    /// <summary>
    /// Receives the error logged for each failed export attempt.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;

    public WebReportService(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    public void ShowPreview(RecipeImpl recipeImpl) => throw new NotSupportedException();

    /// <summary>
    /// Creates the report.
    /// </summary>
    /// <param name="recipeData">The recipe data.</param>
    /// <param name="foreignKey">The foreign key.</param>
    public MemoryStream CreateReport(IRecipeData recipeData, Guid foreignKey)
    {
            // Settings lookup and template loading run outside the retry loop, so failures there
            // propagate at once; only the PDF export is retried.
            AdvancedRecipeReport report = GetAdvancedReport(recipeData, foreignKey);

            // Each attempt writes to a new stream, so partial output from a failed attempt is
            // never returned.
            MemoryStream CreatePdf()
            {
                MemoryStream memoryStream = new MemoryStream();
                report.ExportToPdf(memoryStream);
                return memoryStream;
            }

            Exception lastException = null;
            // Attempts are numbered 0 to 4, and a failed attempt i waits 2 * i seconds (0, 2, 4,
            // 6, 8). Five failures therefore spend about 20 seconds sleeping before the last
            // exception is thrown.
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    return CreatePdf();
                }
                catch (Exception e)
                {
                    lastException = e;
                    logger.Error("Creating report failed. Trying again ...", e);
                    Thread.Sleep(TimeSpan.FromSeconds(2 * i));
                }
            }

            throw lastException ?? new Exception("Unable to create report.");
    }

    /// <summary>
    /// Looks up settings by the given key and falls back to the default color-match template key
    /// when nothing usable comes back. If that is empty too, it builds the report with default
    /// settings, and the template is then chosen from that default settings object.
    /// </summary>
    private static AdvancedRecipeReport GetAdvancedReport(IRecipeData recipeData, Guid foreignKey)
    {
        ReportSettingsBO reportSettings = ReportSettingsBO.GetReportSettingsByForeignKey(foreignKey);

        // Null, a missing ReportSettings collection and an empty collection are all treated as not
        // found.
        if (reportSettings?.ReportSettings == null || reportSettings.ReportSettings.Count == 0)
        {
            reportSettings = ReportSettingsBO.GetReportSettingsByForeignKey(Selratia.Domain.Constants.DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);
        }

        if (reportSettings?.ReportSettings == null || reportSettings.ReportSettings.Count == 0)
        {
            return new AdvancedRecipeReport([recipeData]);
        }

        // The collection expression becomes a one-item BindingList holding the recipe.
        return new AdvancedRecipeReport([recipeData], new ReportSettingsImpl(reportSettings));
    }

    #region Obsolete

    /// <summary>
    /// All overloads in this region throw NotSupportedException; callers must pass IRecipeData to
    /// the CreateReport that returns a stream.
    /// </summary>
    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(IRecipeData))]
    public void CreateReport(SampleImpl sampleImpl) => throw new NotSupportedException();

    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(IRecipeData))]
    public void CreateReport(SampleImpl sampleImpl, Selratia.Biz.LocalSettings.PrintSettings standardPrintSettings) => throw new NotSupportedException();

    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(IRecipeData))]
    public void CreateReport(SampleImpl sampleImpl, Selratia.Biz.LocalSettings.PrintSettings standardPrintSettings, ReportSettingsImpl reportSettingsImpl) => throw new NotSupportedException();

    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData))]
    public void CreateReport(RecipeImpl recipeImpl) => throw new NotSupportedException();

    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData))]
    public void CreateReport(RecipeImpl recipeImpl, Selratia.Biz.LocalSettings.PrintSettings printSettings) => throw new NotSupportedException();

    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData))]
    public void CreateReport(RecipeImpl recipeImpl, ReportSettingsImpl reportSettingsImpl) => throw new NotSupportedException();

    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData))]
    public void CreateReport(Biz.Interfaces.IJob job, Selratia.Biz.LocalSettings.PrintSettings printSettings) => throw new NotSupportedException();

    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData))]
    public void CreateReport(Biz.Interfaces.IQCData qcData, Selratia.Biz.LocalSettings.PrintSettings printSettings) => throw new NotSupportedException();

    [Obsolete("Use " + nameof(CreateReport) + " with " + nameof(Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData))]
    public void CreateReport(Biz.Interfaces.IQCData data, Selratia.Biz.LocalSettings.PrintSettings printSettings, ReportSettingsImpl reportSettingsImpl) => throw new NotSupportedException();

    #endregion
}
