/*
 * Supplies display text. Every member returns a string, and most take no arguments. ModuleName and
 * WhitenDisplayName choose text by a ColibriModule or FolderType value, and Whiten transforms a
 * caller-supplied literal.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Ui
{
    public interface IWhiteLabelService
    {
        string ModuleName(ColibriModule colibriModule);
        string JobName();
        string TemplateJobName();

        string NewColorQualityTemplateWizard();
        string NewColorQualityWizard();
        string ColorQualityTemplateWizard();
        string ColorQualityWizard();
        string ReportingPlatformName();

        string NewColorQuality();
        string NewColorQualityFromRecipe();
        string NewColorQualityFromSample();
        string NewColorQualityFromTemplate();
        string OpenColorQuality();
        string NewColorQualityTemplate();
        string EditColorQualityTemplate();
        string OpenColorQualityTemplate();
        string NewColorQualityReportTemplate();
        string EditColorQualityReportTemplate();
        string OpenColorQualityReportTemplate();
        string DataAnalyticsReport();
        string OpenDataAnalyticsReport();

        /// <summary>Puts a litteral lowercase default "color" in front of the term [whites the term]</summary>
        string Whiten(string literal);

        string SelectColorQualityAndRepeat();
        string RepeatColorQuality();
        string NewColorQualityTemplateFromTemplate();
        /// <summary>
        /// FolderType-based counterpart to Whiten, returning that folder type's display name.
        /// </summary>
        string WhitenDisplayName(FolderType folderType);
    }
}
