/*
 * Empty view class that WebMatchingModule pairs with InkMatchFilmThicknessCalibrationViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.WebMatching.Views;

public class InkMatchFilmThicknessCalibrationView : RamphastosView
{
}
