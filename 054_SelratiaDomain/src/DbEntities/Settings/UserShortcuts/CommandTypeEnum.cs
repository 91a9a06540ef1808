/*
 * Shortcut command kinds; Undefined is 0, so default-initialized values read Undefined.
 */
namespace Selratia.Domain.DbEntities.Settings.UserShortcuts;

public enum CommandTypeEnum
{
    Undefined,
    OpenColorQualityFromColorQualityTemplate,
    NewRecipeFromTemplate
}
