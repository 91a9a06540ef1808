/*
 * Three data-free marker instances; the private constructor keeps the set closed, and each
 * compares equal only to itself.
 */
namespace Selratia.Domain.DbEntities.Settings.UserShortcuts;

public class InvalidCommandShortcutsSettingsPart
{
    private InvalidCommandShortcutsSettingsPart()
    {
    }

    public static readonly InvalidCommandShortcutsSettingsPart Type = new();
    public static readonly InvalidCommandShortcutsSettingsPart KeyCodeId = new();
    public static readonly InvalidCommandShortcutsSettingsPart EntityToOpenOid = new();
}
