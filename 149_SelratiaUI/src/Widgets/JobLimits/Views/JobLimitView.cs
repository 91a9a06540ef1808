/*
 * Empty view class that pairs with the job limit view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.JobLimits.Views;

public class JobLimitView : RamphastosView
{
}
