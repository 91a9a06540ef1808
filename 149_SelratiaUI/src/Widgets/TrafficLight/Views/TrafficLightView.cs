/*
 * Empty view that TrafficLightModule pairs with TrafficLightViewModel.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.TrafficLight.Views;

public class TrafficLightView : RamphastosView
{
}
