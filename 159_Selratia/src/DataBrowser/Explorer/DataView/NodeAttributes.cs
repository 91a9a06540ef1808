/*
 * Per-node-type cache of image list positions and its shared detail control.
 */
using Selratia.DataBrowser.Explorer.Interfaces;

namespace Selratia.DataBrowser.Explorer.DataView {

    public class NodeAttributes {

        public int imageIndex;
        public int selectedImageIndex;
        public IDetailControl detailControl;
    }
}
