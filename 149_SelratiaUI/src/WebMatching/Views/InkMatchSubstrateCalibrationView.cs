/*
 * Empty view class that WebMatchingModule pairs with InkMatchSubstrateCalibrationViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class InkMatchSubstrateCalibrationView : RamphastosView
{
}
