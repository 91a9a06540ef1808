using ObriLin.Core;

namespace Selratia.Ui.ThicknessDefinitionEditor.Views;

/// <summary>
/// The view for the first tab item, used to handle the list with sample thicknesses.
/// </summary>
public class ThicknessDefinitionEditorDetailView : RamphastosView
{
  #region Construction

  /// <summary>
  /// Left empty on purpose, since the base view supplies everything this tab needs.
  /// </summary>
  public ThicknessDefinitionEditorDetailView()
    : base()
  {
  }

  #endregion
}
