/*
 * Message box view; its empty constructor adds nothing beyond RamphastosView itself.
 */
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Node;
using ObriLin.Core.ViewModels;

namespace ObriLin.Core.MessageBox.View
{
    class RamphastosMessageBoxView : RamphastosView
    {
        public RamphastosMessageBoxView()
        {
        }
    }
}
