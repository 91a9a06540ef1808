/*
 * Hosts one button whose click asks the assigned controller to load an object from a file.
 * Initialize and the Load and Paint handlers do nothing.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.UI.ObjectViewer3D.Controls
{
    public partial class ObjectManagementControl : XtraUserControl
    {
        public ObjectManagementControl()
        {
            InitializeComponent();
        } 

        /// <summary>
        /// Hidden keeps the designer from writing this property into generated code, so it must be
        /// assigned in code before the button is clicked.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObjectViewerController Controller { get; set; }


        public void Initialize()
        {
            
        }

        private void ObjectManagementControl_Paint(object sender, PaintEventArgs e)
        {
        }

        private void ObjectManagementControl_Load(object sender, EventArgs e)
        {
            
        }

        private void simpleButton1_Click(object sender, EventArgs e){
            Controller.DoLoadObjectFromFile();
        }

    }
}
