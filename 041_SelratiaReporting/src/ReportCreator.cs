/*
 * Builds DevExpress reports for samples, recipes and QC jobs, then previews or prints them. Each
 * entity has a chain of CreateReport overloads. Outer overloads resolve the print settings and the
 * report template, and stop with a localized warning when the template is missing or inactive.
 * Inner overloads choose the advanced or the classic report class from the template's ReportType.
 * Every path except the QC path with null print settings ends in ShowReport, which decides between
 * preview, printer dialog and direct printing.
 */
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Reporting.Reports;
using Selratia.Reporting.Windows.Reports;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Selratia.Reporting;

public static class ReportCreator
{
    /// <summary>
    /// Uses the user's standard-report print settings and the sample's own template, so no template
    /// lookup or Active check happens on this path.
    /// </summary>
    internal static void CreateReport(SampleImpl sampleImpl)
    {
        PrintSettings printSettings = UserSettings.Instance.PrintSettingsStandardReport;

        CreateReport(sampleImpl, printSettings, sampleImpl.ReportSettingsImpl);
    }

    /// <summary>
    /// Create and print a report with standard <see 
    /// cref="PrintSettings">PrintSettings</see>.
    /// Es wird kein Ausdruck erstellt, wenn die Druckoptionen auf "Nie" 
    /// eingestellt sind.
    /// </summary>
    public static void CreateReport(
        SampleImpl sampleImpl,
        PrintSettings standardPrintSettings
        )
    {
        // The template must exist before Active is checked, so a missing template always reports
        // "not found" even when the settings are inactive. The same literal is used for both the
        // message and the caption.
        var reportSettingsImpl = ReportSettingsImpl.GetReportSettings(standardPrintSettings.ReportTemplateOid);
        if (reportSettingsImpl == null)
        {
            MessageBoxHelper.Instance.WarningWithCaption(Literals.Instance.GetLiteral("REPORT_TEMPLATE_NOT_FOUND"), Literals.Instance.GetLiteral("REPORT_TEMPLATE_NOT_FOUND"));
            return;
        }

        if (!standardPrintSettings.Active)
        {
            MessageBoxHelper.Instance.WarningWithCaption(Literals.Instance.GetLiteral("REPORT_TEMPLATE_INACTIVE"), Literals.Instance.GetLiteral("REPORT_TEMPLATE_INACTIVE"));
            return;
        }

        CreateReport(sampleImpl, standardPrintSettings, reportSettingsImpl);
    }

    /// <summary>
    /// Create and print a report with standard <see cref="PrintSettings">PrintSettings</see>.
    /// </summary>
    public static void CreateReport(
        SampleImpl sampleImpl,
        PrintSettings standardPrintSettings,
        ReportSettingsImpl reportSettingsImpl
        )
    {
        XtraReport report;

        // The advanced report is fed a one-item binding list. The classic StandardReport builds
        // its layout only when CreateReport is called, so that call has to come before the report
        // is shown.
        if (reportSettingsImpl.ReportType == ReportTypeEnum.AdvancedStandardReport)
        {
            report = new AdvancedStandardReport(
                new System.ComponentModel.BindingList<Domain.Interfaces.Biz.Reporting.IStandardData> { sampleImpl },
                reportSettingsImpl
                );
        }
        else
        {
            var standardReport = new StandardReport(sampleImpl, reportSettingsImpl);
            standardReport.CreateReport();
            report = standardReport;
        }

        ShowReport(report, standardPrintSettings);
    }

    /// <summary>
    /// Passes on to the overload that adds the user's recipe-report print settings, so neither a
    /// template lookup nor an Active check happens here.
    /// </summary>
    public static void CreateReport(
        RecipeImpl recipeImpl
        )
    {
        CreateReport(recipeImpl, recipeImpl.ReportSettingsImpl);
    }

    public static void CreateReport(
        RecipeImpl recipeImpl,
        PrintSettings printSettings
        )
    {
        ReportSettingsImpl reportSettingsImpl = null;

        // Dispenser label and dispenser recipe settings never fail and never check Active. An
        // empty or unknown template OID falls back to the designer defaults. For example, a
        // dispenser label with Guid.Empty gets DefaultDispenserLabelSettings.
        if (printSettings.PrintSettingsType == PrintSettingsType.PrintSettingsDispenserLabel || printSettings.PrintSettingsType == PrintSettingsType.PrintSettingsDispenserRecipe)
        {
            if (printSettings.ReportTemplateOid != Guid.Empty)
            {
                reportSettingsImpl = ReportSettingsImpl.GetReportSettings(printSettings.ReportTemplateOid);
            }

            //fall das nichts gefunden wird nutze die defaults
            reportSettingsImpl ??= printSettings.PrintSettingsType == PrintSettingsType.PrintSettingsDispenserLabel ? AdvancedRecipeReportDesigner.DefaultDispenserLabelSettings : AdvancedRecipeReportDesigner.DefaultDispenserRecipeSettings;

        }
        else
        {
            // Every other print settings type needs a template that exists and is active,
            // otherwise it warns and stops.
            reportSettingsImpl = ReportSettingsImpl.GetReportSettings(printSettings.ReportTemplateOid);

            if (reportSettingsImpl == null)
            {
                MessageBoxHelper.Instance.WarningWithCaption(Literals.Instance.GetLiteral("REPORT_TEMPLATE_NOT_FOUND"), Literals.Instance.GetLiteral("REPORT_TEMPLATE_NOT_FOUND"));
                return;
            }

            if (!printSettings.Active)
            {
                MessageBoxHelper.Instance.WarningWithCaption(Literals.Instance.GetLiteral("REPORT_TEMPLATE_INACTIVE"), Literals.Instance.GetLiteral("REPORT_TEMPLATE_INACTIVE"));
                return;
            }
        }

        CreateReport(recipeImpl, printSettings, reportSettingsImpl);
    }

    public static void CreateReport(
        RecipeImpl recipeImpl,
        ReportSettingsImpl reportSettingsImpl
        )
    {
        var printSettings = UserSettings.Instance.PrintSettingsRecipeReport;
        CreateReport(recipeImpl, printSettings, reportSettingsImpl);
    }

    public static void CreateReport(RecipeImpl recipeImpl, PrintSettings printSettings, ReportSettingsImpl reportSettingsImpl)
    {
        XtraReport report;

        // A classic recipe template is wrapped in RecipeReportSettingsImpl, and its RecipeReport
        // needs CreateReport before it is shown. The advanced report instead receives a one-item
        // list and a WinForms data source factory.
        if (reportSettingsImpl.ReportType == ReportTypeEnum.AdvancedRecipeReport)
        {
            report = new AdvancedRecipeReport(
                new System.ComponentModel.BindingList<Domain.Interfaces.Biz.Reporting.IRecipeData> { recipeImpl },
                reportSettingsImpl,
                WinFormsDataSourceProvider.Factory<Domain.Interfaces.Biz.Reporting.IRecipeData>()
                );
        }
        else
        {
            var standardSetting = new RecipeReportSettingsImpl(reportSettingsImpl);
            var recipeReport = new RecipeReport(recipeImpl, standardSetting);

            recipeReport.CreateReport();
            report = recipeReport;
        }

        ShowReport(report, printSettings);
    }

    /// <summary>
    /// Copies are applied in a StartPrint handler because the printer settings only exist once
    /// printing starts. Preview wins over the printer dialog. For example, if both ShowPrintPreview
    /// and ShowPrinterDialog are set, only the preview opens. Direct printing uses PrinterName.
    /// </summary>
    public static void ShowReport(XtraReport report, PrintSettings printSettings)
    {
        report.PrintingSystem.StartPrint += (sender, args) => { args.PrintDocument.PrinterSettings.Copies = printSettings.Copies; };

        if (printSettings.ShowPrintPreview)
        {
            report.ShowPreviewDialog();
        }
        else if (printSettings.ShowPrinterDialog)
        {
            report.PrintDialog();
        }
        else
        {
            report.Print(printSettings.PrinterName);
        }
    }

    /// <summary>
    /// Wraps the job in a QcData so that the IQCData overloads handle it.
    /// </summary>
    public static void CreateReport(
        Selratia.Biz.Interfaces.IJob job,
        PrintSettings printSettings
        )
    {
        CreateReport(new Selratia.QC.Model.QcData(job), printSettings);
    }

    /// <summary>
    /// Create and print a report with custom <see cref="PrintSettings">PrintSettings</see>.
    /// If parameter is null or PrintSettings.ReportTemplateOid == Guid.Empty 
    /// Standard ReportSettings.Row will be used.
    /// </summary>
    public static void CreateReport(
        Selratia.Biz.Interfaces.IQCData qcData,
        PrintSettings printSettings
        )
    {
        // Null print settings or an empty template OID leave reportSettingsImpl null, and the job
        // then chooses the template itself. The Active check applies only when an explicit
        // template OID is given.
        ReportSettingsImpl reportSettingsImpl = null;

        if (printSettings != null && printSettings.ReportTemplateOid != Guid.Empty)
        {
            reportSettingsImpl = ReportSettingsImpl.GetReportSettings(printSettings.ReportTemplateOid);

            if (reportSettingsImpl == null)
            {
                MessageBoxHelper.Instance.WarningWithCaption(Literals.Instance.GetLiteral("REPORT_TEMPLATE_NOT_FOUND"), Literals.Instance.GetLiteral("REPORT_TEMPLATE_NOT_FOUND"));
                return;
            }

            if (!printSettings.Active)
            {
                MessageBoxHelper.Instance.WarningWithCaption(Literals.Instance.GetLiteral("REPORT_TEMPLATE_INACTIVE"), Literals.Instance.GetLiteral("REPORT_TEMPLATE_INACTIVE"));
                return;
            }   
        }

        CreateReport(qcData, printSettings, reportSettingsImpl);
    }

    public static void CreateReport(
        Selratia.Biz.Interfaces.IQCData data,
        PrintSettings printSettings,
        ReportSettingsImpl reportSettingsImpl
        )
    {
        // Only QcData instances produce a report. Any other IQCData implementation returns without
        // output.
        if (data is Selratia.QC.Model.QcData qcData)
        {
            XtraReport xtraReport;
            if (reportSettingsImpl != null)
            {
                // With explicit settings, AdvancedJobReport receives only the settings row. Every
                // other ReportType falls back to a classic JobReport.
                xtraReport = reportSettingsImpl.ReportType switch
                {
                    ReportTypeEnum.AdvancedJobReport => new AdvancedJobReport(qcData, reportSettingsImpl.ReportSettingsRow),
                    _ => new JobReport(qcData, reportSettingsImpl),
                };
            }
            else if (qcData.Job.HasReportSettings(ReportTypeEnum.AdvancedJobReport) && !qcData.Job.HasReportSettings(ReportTypeEnum.JobReport))
            {
                xtraReport = new AdvancedJobReport(qcData);
            }
            else
            {
                xtraReport = new JobReport(qcData);
            }


            // Only the classic JobReport needs its layout built explicitly.
            if (xtraReport is JobReport jobReport)
            {
                jobReport.CreateReport();
            }

            // Null print settings open a preview directly, because ShowReport reads properties
            // from printSettings.
            if (xtraReport != null && printSettings == null)
            {
                xtraReport.ShowPreviewDialog();
            }
            else if (xtraReport != null)
            {
                ShowReport(xtraReport, printSettings);
            }
        }
    }

    /// <summary>
    /// Builds a RecipeReport from the recipe alone and always opens a preview, whatever the print
    /// settings say.
    /// </summary>
    public static void ShowPreview(Selratia.BusinessObject.RecipeImpl recipe)
    {
        var report = new RecipeReport(recipe);
        report.CreateReport();
        report.ShowPreviewDialog();
    }
}
