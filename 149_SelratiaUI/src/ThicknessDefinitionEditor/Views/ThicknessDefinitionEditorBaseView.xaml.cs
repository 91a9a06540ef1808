using ObriLin.Core;

namespace Selratia.Ui.ThicknessDefinitionEditor.Views;

/// <summary>
/// The initial view that hosts the tab workflow controls.
/// </summary>
public class ThicknessDefinitionEditorBaseView : RamphastosView
{
  #region Construction

  /// <summary>
  /// No logic is needed here; the base view supplies the behaviour shared by all editor views.
  /// </summary>
  public ThicknessDefinitionEditorBaseView()
    : base()
  {
  }

  #endregion
}
