/*
 * Hosts the docked viewer and object panels, and creates the controller that links them to the
 * engine.
 */
using System;
using System.Windows.Forms;
using Selratia.UI.ObjectViewer3D.Controls;
using Selratia.UI.ObjectViewer3D.Tools;
using ObjectViewer3D.UI.Controls;

namespace Selratia.UI.ObjectViewer3D
{
    public partial class ObjectViewerForm : Form
    {
        private ObjectViewerController controller;


        public ObjectViewerForm()
        {
            // Must run before the controller is created, because the controller reads
            // objectManagementControl1 and the viewer's Engine.
            this.InitializeComponent();
            this.controller = new ObjectViewerController(this, this.objectViewer3DControl1.Engine);
        }

        private void dockPanelObjectViewer3D_Click(object sender, EventArgs e)
        {
        }
    }
}
