using ObriLin.Core;

namespace Selratia.Ui.ThicknessDefinitionEditor.Views;

/// <summary>
/// The view for the second tab item, used to bring the spectrometer
/// calibration place holders into line with the respective sample thicknesses.
/// </summary>
public class ThicknessDefinitionEditorCalibrationView : RamphastosView
{
  #region Construction

  /// <summary>
  /// Left empty on purpose; the calibration tab needs only what the base view already provides.
  /// </summary>
  public ThicknessDefinitionEditorCalibrationView()
    : base()
  {
  }

  #endregion
}
