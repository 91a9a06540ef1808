/*
 * Provides enabled, hidden and disabled GUI states as registered instances with localized display
 * names and an optional permission, resolvable from the enum with the disabled state as fallback.
 */
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Domain.Constants;

public class GuiElementState
{
  /// <summary>
  /// Declared before the instances, so it exists when their constructors register into it.
  /// </summary>
  private static readonly Dictionary<GUI_ELEMENT_STATE, GuiElementState> Dictionary = [];

  /// <summary>
  /// None of the three instances carries a permission, so GetPermission returns null for each.
  /// </summary>
  public static readonly GuiElementState GuiElementStateEnabled = new(GUI_ELEMENT_STATE.ENABLED, 
    () => LiteralsResx.ENABLED, null);
  
  public static readonly GuiElementState GuiElementStateHidden = new(GUI_ELEMENT_STATE.HIDDEN, 
    () => LiteralsResx.HIDDEN, null);
    
  public static readonly GuiElementState GuiElementStateDisabled = new(GUI_ELEMENT_STATE.DISABLED, 
    () => LiteralsResx.DISABLED, null);

  public GUI_ELEMENT_STATE TypeEnum { get; }
  private readonly Permission? permission;
  
  Func<string> DisplayNameDelegate { get; }
  public string DisplayName => DisplayNameDelegate();

  public Permission? GetPermission() => permission;

  private GuiElementState(GUI_ELEMENT_STATE typeEnum, Func<string> displayNameDelegate, Permission? permission)
  {
    TypeEnum = typeEnum;
    DisplayNameDelegate = displayNameDelegate;
    this.permission = permission;
    Dictionary.Add(TypeEnum, this);
  }

  public static GuiElementState FromEnumOrDefault(GUI_ELEMENT_STATE typeEnum)
  {
    // Falls back to the disabled state for any unregistered enum value.
    return Dictionary.TryGetValue(typeEnum, out var t) ? t : GuiElementStateDisabled;
  }

  public static IReadOnlyCollection<GuiElementState> AllGuiElementStateTypes()
  {
    return Dictionary.Values;
  }

  /// <summary>
  /// Builds a new array on each call, with the enabled state first.
  /// </summary>
  public static GuiElementState[] EnabledDisabledGuiElementStateTypes()
  {
    return [GuiElementStateEnabled, GuiElementStateDisabled];
  }

  public static GuiElementState[] EnabledHiddenGuiElementStateTypes()
  {
    return [GuiElementStateEnabled, GuiElementStateHidden];
  }
}
