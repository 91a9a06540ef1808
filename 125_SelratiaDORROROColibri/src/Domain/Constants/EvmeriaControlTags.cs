/*
 * Holds only XML tag names for Evmeria Colour Match documents. The values written under
 * FileTypTag, "ColibriRequest" and "ColibriAnswer", are kept in the request and answer constant
 * classes. The other tags name job, template, recipe, delta type, message, system info, target and
 * trial data.
 */
namespace Selratia.DORRORO.Colibri.Domain.Constants;

/// <summary>
///     Defines the various tags used in Evmeria Colour Match Xml files.
/// </summary>
public static class EvmeriaControlTags
{
    public const string FileTypTag = "FileType";
    public const string JobIdTag = "JobId";
    public const string JobNameTag = "JobName";
    public const string ColibriRecipeIdTag = "ColibriRecipeId";
    public const string TemplateIdTag = "TemplateId";
    public const string NoOfRecipesTag = "NoOfRecipes";
    public const string DeltaTypeTag = "DeltaType";
    public const string MessageTag = "Message";
    public const string SystemInfoTag = "SystemInfo";
    public const string TargetTag = "Target";
    public const string TrialTag = "Trial";
}
