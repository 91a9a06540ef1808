namespace Selratia.UI.ObjectViewer3D
{
    partial class ObjectViewerForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonRemoveStandard;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelObjectViewer3D;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelSettings;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        private DevExpress.XtraBars.Docking.DockPanel panelContainer1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelDetailView;
        private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
        internal DevExpress.XtraEditors.XtraScrollableControl scrollableControlDetailsView;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel2_Container;
        internal DevExpress.XtraEditors.LabelControl labelControlIinformation;
        private Controls.ObjectViewer3DControl objectViewer3DControl1;
        internal Controls.ObjectManagementControl objectManagementControl1;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.repositoryItemButtonRemoveStandard = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockPanelSettings = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.panelContainer1 = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanelObjectViewer3D = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel2_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.objectViewer3DControl1 = new Controls.ObjectViewer3DControl();
            this.dockPanelDetailView = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.objectManagementControl1 = new Controls.ObjectManagementControl();
            this.scrollableControlDetailsView = new DevExpress.XtraEditors.XtraScrollableControl();
            this.labelControlIinformation = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonRemoveStandard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.dockPanelSettings.SuspendLayout();
            this.panelContainer1.SuspendLayout();
            this.dockPanelObjectViewer3D.SuspendLayout();
            this.dockPanel2_Container.SuspendLayout();
            this.dockPanelDetailView.SuspendLayout();
            this.controlContainer1.SuspendLayout();
            this.scrollableControlDetailsView.SuspendLayout();
            this.SuspendLayout();
            // 
            // repositoryItemButtonRemoveStandard
            // 
            this.repositoryItemButtonRemoveStandard.Name = "repositoryItemButtonRemoveStandard";
            this.repositoryItemButtonRemoveStandard.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // dockManager1
            // 
            this.dockManager1.DockingOptions.CloseActiveTabOnly = false;
            this.dockManager1.DockingOptions.FloatOnDblClick = false;
            this.dockManager1.DockingOptions.ShowAutoHideButton = false;
            this.dockManager1.DockingOptions.ShowCloseButton = false;
            this.dockManager1.DockingOptions.ShowMaximizeButton = false;
            this.dockManager1.Form = this;
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelSettings,
            this.panelContainer1});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // dockPanelSettings
            // 
            this.dockPanelSettings.Controls.Add(this.dockPanel1_Container);
            this.dockPanelSettings.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelSettings.ID = new System.Guid("1873ca62-8b65-437c-b2a0-866cc37b7b18");
            this.dockPanelSettings.Location = new System.Drawing.Point(0, 0);
            this.dockPanelSettings.Name = "dockPanelSettings";
            this.dockPanelSettings.Options.AllowFloating = false;
            this.dockPanelSettings.Options.FloatOnDblClick = false;
            this.dockPanelSettings.OriginalSize = new System.Drawing.Size(215, 200);
            this.dockPanelSettings.Size = new System.Drawing.Size(215, 730);
            this.dockPanelSettings.Text = "Tools";
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Location = new System.Drawing.Point(4, 23);
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.dockPanel1_Container.Size = new System.Drawing.Size(207, 703);
            this.dockPanel1_Container.TabIndex = 0;
            // 
            // panelContainer1
            // 
            this.panelContainer1.Controls.Add(this.dockPanelObjectViewer3D);
            this.panelContainer1.Controls.Add(this.dockPanelDetailView);
            this.panelContainer1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.panelContainer1.FloatSize = new System.Drawing.Size(200, 271);
            this.panelContainer1.ID = new System.Guid("4b40aefc-321c-44cc-a058-403e733545fb");
            this.panelContainer1.Location = new System.Drawing.Point(215, 0);
            this.panelContainer1.Name = "panelContainer1";
            this.panelContainer1.OriginalSize = new System.Drawing.Size(75, 200);
            this.panelContainer1.Size = new System.Drawing.Size(931, 730);
            // 
            // dockPanelObjectViewer3D
            // 
            this.dockPanelObjectViewer3D.Controls.Add(this.dockPanel2_Container);
            this.dockPanelObjectViewer3D.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.dockPanelObjectViewer3D.FloatSize = new System.Drawing.Size(200, 271);
            this.dockPanelObjectViewer3D.ID = new System.Guid("f20a08e5-e6b4-43bb-9ec6-10d8bf77de09");
            this.dockPanelObjectViewer3D.Location = new System.Drawing.Point(0, 0);
            this.dockPanelObjectViewer3D.Name = "dockPanelObjectViewer3D";
            this.dockPanelObjectViewer3D.Options.AllowFloating = false;
            this.dockPanelObjectViewer3D.Options.FloatOnDblClick = false;
            this.dockPanelObjectViewer3D.OriginalSize = new System.Drawing.Size(0, 200);
            this.dockPanelObjectViewer3D.Size = new System.Drawing.Size(931, 531);
            this.dockPanelObjectViewer3D.Text = "ObjectViewer3D";
            this.dockPanelObjectViewer3D.Click += new System.EventHandler(this.dockPanelObjectViewer3D_Click);
            // 
            // dockPanel2_Container
            // 
            this.dockPanel2_Container.Controls.Add(this.objectViewer3DControl1);
            this.dockPanel2_Container.Location = new System.Drawing.Point(4, 23);
            this.dockPanel2_Container.Name = "dockPanel2_Container";
            this.dockPanel2_Container.Size = new System.Drawing.Size(923, 504);
            this.dockPanel2_Container.TabIndex = 0;
            // 
            // objectViewer3DControl1
            // 
            this.objectViewer3DControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.objectViewer3DControl1.Location = new System.Drawing.Point(0, 0);
            this.objectViewer3DControl1.Name = "objectViewer3DControl1";
            this.objectViewer3DControl1.ShowErrorInfo = true;
            this.objectViewer3DControl1.Size = new System.Drawing.Size(927, 508);
            this.objectViewer3DControl1.TabIndex = 0;
            // 
            // dockPanelDetailView
            // 
            this.dockPanelDetailView.Controls.Add(this.controlContainer1);
            this.dockPanelDetailView.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.dockPanelDetailView.ID = new System.Guid("6b3ffeca-17ac-4cf0-b58c-291d54f424a3");
            this.dockPanelDetailView.Location = new System.Drawing.Point(0, 531);
            this.dockPanelDetailView.Name = "dockPanelDetailView";
            this.dockPanelDetailView.OriginalSize = new System.Drawing.Size(0, 62);
            this.dockPanelDetailView.Size = new System.Drawing.Size(931, 199);
            this.dockPanelDetailView.Text = "Objects";
            // 
            // controlContainer1
            // 
            this.controlContainer1.Controls.Add(this.objectManagementControl1);
            this.controlContainer1.Controls.Add(this.scrollableControlDetailsView);
            this.controlContainer1.Location = new System.Drawing.Point(4, 23);
            this.controlContainer1.Name = "controlContainer1";
            this.controlContainer1.Size = new System.Drawing.Size(923, 172);
            this.controlContainer1.TabIndex = 0;
            // 
            // objectManagementControl1
            // 
            this.objectManagementControl1.AutoSize = true;
            this.objectManagementControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.objectManagementControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectManagementControl1.Location = new System.Drawing.Point(0, 0);
            this.objectManagementControl1.Name = "objectManagementControl1";
            this.objectManagementControl1.Size = new System.Drawing.Size(923, 172);
            this.objectManagementControl1.TabIndex = 1;
            // 
            // scrollableControlDetailsView
            // 
            this.scrollableControlDetailsView.Controls.Add(this.labelControlIinformation);
            this.scrollableControlDetailsView.Location = new System.Drawing.Point(0, 0);
            this.scrollableControlDetailsView.Name = "scrollableControlDetailsView";
            this.scrollableControlDetailsView.Size = new System.Drawing.Size(0, 0);
            this.scrollableControlDetailsView.TabIndex = 0;
            // 
            // labelControlIinformation
            // 
            this.labelControlIinformation.Location = new System.Drawing.Point(0, 0);
            this.labelControlIinformation.Name = "labelControlIinformation";
            this.labelControlIinformation.Size = new System.Drawing.Size(0, 13);
            this.labelControlIinformation.TabIndex = 0;
            // 
            // ObjectViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1146, 730);
            this.Controls.Add(this.panelContainer1);
            this.Controls.Add(this.dockPanelSettings);
            this.Name = "ObjectViewerForm";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonRemoveStandard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.dockPanelSettings.ResumeLayout(false);
            this.panelContainer1.ResumeLayout(false);
            this.dockPanelObjectViewer3D.ResumeLayout(false);
            this.dockPanel2_Container.ResumeLayout(false);
            this.dockPanelDetailView.ResumeLayout(false);
            this.controlContainer1.ResumeLayout(false);
            this.controlContainer1.PerformLayout();
            this.scrollableControlDetailsView.ResumeLayout(false);
            this.scrollableControlDetailsView.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
