/*
 * Empty view class that WebMatchingModule pairs with InkMatchCalibrationTemplatesViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class InkMatchCalibrationTemplatesView : RamphastosView
{
}
