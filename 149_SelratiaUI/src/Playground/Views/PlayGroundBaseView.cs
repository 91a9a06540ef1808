/*
 * View type for the playground root, deriving from RamphastosView with an empty body.
 */
using ObriLin.Core;

namespace Selratia.Ui.Playground.Views
{
    public class PlaygroundBaseView : RamphastosView
    {

    }
}
