/*
 * Shared keyboard shortcut codes keyed by lowercase id strings. The constructor registers each
 * instance in a dictionary that FromIdOrDefault reads, with Undefined as the fallback.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Constants;

public class ShortcutKeyCode
{
    /// <summary>
    /// Declared above the instances so it already exists when their constructors run.
    /// </summary>
    private static readonly Dictionary<string, ShortcutKeyCode> ShortcutKeyCodeById = [];
    public static readonly ShortcutKeyCode Undefined = new("");
    public static readonly ShortcutKeyCode Space = new("space");
    public static readonly ShortcutKeyCode Enter = new("enter");
    public static readonly ShortcutKeyCode CtrlPlusF1 = new("ctrl+f1");
    public static readonly ShortcutKeyCode CtrlPlusF2 = new("ctrl+f2");
    public static readonly ShortcutKeyCode CtrlPlusF3 = new("ctrl+f3");
    public static readonly ShortcutKeyCode CtrlPlusF4 = new("ctrl+f4");
    public static readonly ShortcutKeyCode CtrlPlusF5 = new("ctrl+f5");
    public static readonly ShortcutKeyCode CtrlPlusF6 = new("ctrl+f6");
    public static readonly ShortcutKeyCode CtrlPlusF7 = new("ctrl+f7");
    public static readonly ShortcutKeyCode CtrlPlusF8 = new("ctrl+f8");
    public static readonly ShortcutKeyCode CtrlPlusF9 = new("ctrl+f9");
    public static readonly ShortcutKeyCode CtrlPlusF10 = new("ctrl+f10");
    public static readonly ShortcutKeyCode CtrlPlusF11 = new("ctrl+f11");
    public static readonly ShortcutKeyCode CtrlPlusF12 = new("ctrl+f12");

    public string Id { get; }

    private ShortcutKeyCode(string id)
    {
        Id = id;
        // Assigning through the indexer means a repeated id replaces the earlier entry instead of
        // throwing.
        ShortcutKeyCodeById[Id] = this;
    }

    /// <summary>
    /// Uses the default case-sensitive string comparer, so "ctrl+f1" resolves to CtrlPlusF1 but
    /// "CTRL+F1" resolves to Undefined.
    /// </summary>
    public static ShortcutKeyCode FromIdOrDefault(string id)
    {
        if (string.IsNullOrEmpty(id)) return Default;
        if (!ShortcutKeyCodeById.TryGetValue(id, out var code)) return Default;
        return code;
    }

    public static ShortcutKeyCode Default => Undefined;

    /// <summary>
    /// Builds a new list on every access with thirteen entries: Undefined and ctrl+f1 through
    /// ctrl+f12. Space and Enter are not included.
    /// </summary>
    public static IList<ShortcutKeyCode> AllKeyCodes =>
    [
        Undefined,
        CtrlPlusF1,
        CtrlPlusF2,
        CtrlPlusF3,
        CtrlPlusF4,
        CtrlPlusF5,
        CtrlPlusF6,
        CtrlPlusF7,
        CtrlPlusF8,
        CtrlPlusF9,
        CtrlPlusF10,
        CtrlPlusF11,
        CtrlPlusF12
    ];
}
