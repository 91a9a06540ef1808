using System.Diagnostics;
using Selratia.Domain.WinForms.Interfaces;

namespace Selratia.Biz.LocalSettings;

/// <summary>
///   Shortcut for qucik menu
/// </summary>
public class MenuShortcut : IMenuShortcut
{
  /// <summary>
  /// Fields are plain storage. The properties below add no validation, so null strings and any
  /// integer values are accepted.
  /// </summary>
  private int number;
  private string connectionString;
  private bool active;
  private string label;
  private int key;
  /// <summary>
  /// Stored as the enum but exposed as int through Type. Casting an int to an enum never checks the
  /// value, so out-of-range numbers are kept as they are.
  /// </summary>
  private SHORTCUT_TYPE type;
  private string parameter;
  private string parameterLabel;

  /// <summary>
  ///   Ctor
  /// </summary>
  /// <param name="number">Menu number</param>
  /// <param name="connectionString">Connectionstring</param>
  public MenuShortcut(int number, string connectionString)
  {
    this.number = number;
    this.connectionString = connectionString;
  }

  /// <summary>
  ///   Ctor
  /// </summary>
  /// <param name="menuShortcutRow">Row of shortcut</param>
  public MenuShortcut(IMenuShortcut menuShortcutRow)
  {
    // This copies every member of the source row, so the new shortcut does not follow later
    // changes to that row.
    number = menuShortcutRow.Number;
    connectionString = menuShortcutRow.ConnectionString;
    active = menuShortcutRow.Active;
    label = menuShortcutRow.Label;
    key = menuShortcutRow.Key;
    // The row's Type is an int. The cast accepts any value, even one SHORTCUT_TYPE does not
    // define.
    type = (SHORTCUT_TYPE)menuShortcutRow.Type;
    parameter = menuShortcutRow.Parameter;
    parameterLabel = menuShortcutRow.ParameterLabel;
  }

  /// <summary>
  ///   Ctor
  /// </summary>
  /// <param name="number">Menu number</param>
  /// <param name="connectionString">Connectionstring</param>
  /// <param name="active">Is active or not</param>
  /// <param name="label">Menu label</param>
  /// <param name="key">Keycode</param>
  /// <param name="type">Enumerator Type</param>
  /// <param name="parameter">Any parameter</param>
  /// <param name="parameterLabel">Label of the paramtere</param>
  public MenuShortcut(int number, string connectionString, bool active, string label, int key, int type, string parameter, string parameterLabel)
  {
    this.number = number;
    this.connectionString = connectionString;
    this.active = active;
    this.label = label;
    this.key = key;
    this.type = (SHORTCUT_TYPE)type;
    this.parameter = parameter;
    this.parameterLabel = parameterLabel;
  }

  /// <summary>
  /// Menu number
  /// </summary>
  public int Number
  {
    [DebuggerStepThrough] get => number;
    [DebuggerStepThrough] set => number = value;
  }

  /// <summary>
  /// ConnectionString of the database
  /// </summary>
  public string ConnectionString
  {
    [DebuggerStepThrough] get => connectionString;
    [DebuggerStepThrough] set => connectionString = value;
  }

  /// <summary>
  /// Flag indicating wheter the shortcut is active or not
  /// </summary>
  public bool Active
  {
    [DebuggerStepThrough] get => active;
    [DebuggerStepThrough] set => active = value;
  }

  /// <summary>
  /// Label of the menu item
  /// </summary>
  public string Label
  {
    [DebuggerStepThrough] get => label;
    [DebuggerStepThrough] set => label = value;
  }

  /// <summary>
  /// Key properotyt
  /// </summary>
  public int Key
  {
    [DebuggerStepThrough] get => key;
    [DebuggerStepThrough] set => key = value;
  }

  /// <summary>
  /// Type of shortcut
  /// </summary>
  public int Type
  {
    // Round-trips through int, so a value set here comes back unchanged even if no enum member
    // matches it.
    [DebuggerStepThrough] get => (int)type;
    [DebuggerStepThrough] set => type = (SHORTCUT_TYPE)value;
  }

  /// <summary>
  /// Parameter
  /// </summary>
  public string Parameter
  {
    [DebuggerStepThrough] get => parameter;
    [DebuggerStepThrough] set => parameter = value;
  }

  /// <summary>
  /// Parameter label
  /// </summary>
  public string ParameterLabel
  {
    [DebuggerStepThrough] get => parameterLabel;
    [DebuggerStepThrough] set => parameterLabel = value;
  }
}
