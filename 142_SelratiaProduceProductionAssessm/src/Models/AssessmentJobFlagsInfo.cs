/*
 * Carries display and permission flags for an assessment job. Six of them are nullable
 * (ShowTargetAmount, ShowWarningMessage, ShowSeWarning, ShowAcceptExisting, ShowOpen,
 * ShowEditRecipeButton); these start as null and can be left unset, while the plain booleans start
 * as false.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentJobFlagsInfo
{
    public bool AllowMeasurement { get; set; }
    public bool ShowSpectrumCondition { get; set; }
    public bool? ShowTargetAmount { get; set; } 
    public bool ShowMaxCapacity { get; set; }
    public bool? ShowWarningMessage { get; set; } 
    public bool? ShowSeWarning { get; set; } 
    public bool ShowSendCorrection { get; set; }
    public bool? ShowAcceptExisting { get; set; } 
    public bool ShowSend { get; set; } 
    public bool? ShowOpen { get; set; } 
    public bool ShowIngredients { get; set; }
    public bool? ShowEditRecipeButton { get; set; } 
    public bool ShowRefreshRecipeButton { get; set; } 
    public bool ShowAttributes { get; set; }
    public bool ShowRecipeIngredients { get; set; } 
    public bool ShowCorrection { get; set; }
}
