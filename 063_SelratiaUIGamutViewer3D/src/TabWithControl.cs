/*
 * Pairs a tab page with the collection control it hosts, creating both together so the control
 * receives a reference back to its pair.
 */
using DevExpress.XtraTab;
using Selratia.UI.GamutViewer3D;

namespace Selratia.UI.GamutViewer3D
{
    public class TabWithControl
    {
        public XtraTabPage Tab;
        public CollectionControl Control;

        public TabWithControl(GamutViewerController gamutViewerController)
        {
            this.Tab = new XtraTabPage();
            this.Control = new CollectionControl(gamutViewerController, this);
        }
    }
}
