/*
 * Beta test client view whose constructor adds no behaviour beyond its base.
 */
using  ObriLin.Core;

namespace Selratia.Ui.BetaTestClient.Views;

public class BetaTestClientView : RamphastosView
{
    public BetaTestClientView()
    {

    }
}
