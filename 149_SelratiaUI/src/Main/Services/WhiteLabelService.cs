/*
 * Supplies the product-facing names used across the UI: module names, localized labels for
 * colour-quality jobs, templates, wizards and analytics reports, and pass-through hooks for other
 * text. Each method reads its value on every call. Apart from ReportingPlatformName, every label
 * comes from the module, the folder type, the caller's own text or the LiteralsResx resources.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Main.Services;

public class WhiteLabelService : IWhiteLabelService
{
    // We need all of these specific members because of external dependencies, but keeping them centralized in this class allows us
    // to replace them with something else easily for white labeling. (Otherwise, we could just make a dictionary.)
    #region implementation IWhiteLabelService

    public string ModuleName(ColibriModule selratiaModule)
    {
        // Returns the module's own Name unchanged.
        return selratiaModule.Name;
    }

    public string JobName()
    {
        // Jobs are labelled with the ColorQuality resource, and templates with
        // ColorQualityTemplate in the next method.
        return LiteralsResx.ColorQuality;
    }

    public string TemplateJobName()
    {
        return LiteralsResx.ColorQualityTemplate;
    }
    public string NewColorQualityTemplateWizard()
    {
        return LiteralsResx.NewColorQualityTemplateWizard;
    }
    public string NewColorQualityWizard()
    {
        return LiteralsResx.NewColorQualityWizard;
    }
    public string ColorQualityTemplateWizard()
    {
        return LiteralsResx.ColorQualityTemplateWizard;
    }
    public string ColorQualityWizard()
    {
        return LiteralsResx.ColorQualityWizard;
    }
    public string ReportingPlatformName()
    {
        // The only label here that is a fixed literal rather than a resource, so it stays the same
        // in every language.
        return "Selratia®";
    }
    public string NewColorQuality()
    {
        return LiteralsResx.NewColorQuality;
    }
    public string NewColorQualityFromRecipe()
    {
        return LiteralsResx.NewColorQualityFromRecipe;
    }
    public string NewColorQualityFromSample()
    {
        return LiteralsResx.NewColorQualityFromSample;
    }
    public string NewColorQualityFromTemplate()
    {
        return LiteralsResx.NewColorQualityFromTemplate;
    }
    public string OpenColorQuality()
    {
        return LiteralsResx.OpenColorQuality;
    }

    public string NewColorQualityTemplate()
    {
        return LiteralsResx.NewColorQualityTemplate;
    }
    public string EditColorQualityTemplate()
    {
        return LiteralsResx.EditColorQualityTemplate;
    }
    public string OpenColorQualityTemplate()
    {
        return LiteralsResx.OpenColorQualityTemplate;
    }

    public string NewColorQualityReportTemplate()
    {
        return LiteralsResx.NewColorQualityReportTemplate;
    }
    public string EditColorQualityReportTemplate()
    {
        return LiteralsResx.EditColorQualityReportTemplate;
    }
    public string OpenColorQualityReportTemplate()
    {
        return LiteralsResx.OpenColorQualityReportTemplate;
    }
    public string DataAnalyticsReport()
    {
        return LiteralsResx.DataAnalyticsReport;
    }
    public string OpenDataAnalyticsReport()
    {
        return LiteralsResx.OpenDataAnalyticsReport;
    }

    public string Whiten(string literal)
    {
        // Identity mapping: the literal comes back exactly as passed.
        return literal;
    }

    public string SelectColorQualityAndRepeat()
    {
        // The resource key and method name differ here and in RepeatColorQuality, which reads
        // RepeatColorQualityJob.
        return LiteralsResx.SelectColorQualityAndRepeatCommand;
    }

    public string RepeatColorQuality()
    {
        return LiteralsResx.RepeatColorQualityJob;
    }
    public string NewColorQualityTemplateFromTemplate()
    {
        return LiteralsResx.NewColorQualityTemplateFromTemplate;
    }
    public string? WhitenDisplayName(FolderType folderType)
    {
        // A null folder type yields null; otherwise its DisplayName is returned as is.
        return folderType?.DisplayName;
    }

    #endregion //implementation IWhiteLabelService
}
