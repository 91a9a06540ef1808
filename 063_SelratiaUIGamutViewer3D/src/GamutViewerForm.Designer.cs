using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.UI.GamutViewer3D
{
    partial class GamutViewerForm
    {
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonRemoveStandard;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelGamut3D;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelColections;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        internal DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraBars.Docking.DockPanel panelContainer1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelDetailView;
        private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
        internal DevExpress.XtraEditors.XtraScrollableControl scrollableControlDetailsView;
        internal DevExpress.XtraBars.Docking.ControlContainer dockPanel2_Container;
        internal DataBrowser.DetailView.DetailViewControl detailViewControl;
        internal DevExpress.XtraEditors.LabelControl labelControlIinformation;
        internal GamutLab3D gamutLab3D;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (gamutViewerController != null)
            {
                gamutViewerController.Dispose();
            }
            base.Dispose(disposing);
        }

        public GamutViewerForm()
        {
            InitializeComponent();
            
            this.dockPanelGamut3D.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.dockPanelColections.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            
            this.gamutViewerController = new GamutViewerController(this, this.gamutLab3D.Engine);
            this.reusableIndex = new System.Collections.Generic.List<int>();
            this.indexCount = 0;
            this.defaultColor = new Color[10];
            this.defaultColor[0] = Color.DarkSeaGreen;
            this.defaultColor[1] = Color.IndianRed;
            this.defaultColor[2] = Color.CornflowerBlue;
            this.defaultColor[3] = Color.SandyBrown;
            this.defaultColor[4] = Color.Salmon;
            this.defaultColor[5] = Color.MediumAquamarine;
            this.defaultColor[6] = Color.Brown;
            this.defaultColor[7] = Color.Beige;
            this.defaultColor[8] = Color.Orchid;
            this.defaultColor[9] = Color.YellowGreen;

            this.collections = new System.Collections.Generic.List<TabWithControl>();
            this.NewCollectionTab();
            this.collections[0].Control.DeleteButtonEnabled = false;
        }
      
        private void NewCollectionTab()
        {
            int number = this.NextNumber();

            if (this.collections.Count == 1)
            {
                this.collections[0].Control.DeleteButtonEnabled = true;
            }
            this.collections.Add(new TabWithControl(this.gamutViewerController));
            int length = this.collections.Count - 1;
            this.xtraTabControl1.TabPages.AddRange(new XtraTabPage[]
                    {
                        this.collections[length].Tab
                    });

            this.collections[length].Tab.SuspendLayout();
            this.collections[length].Tab.Controls.Add(this.collections[length].Control);
            this.collections[length].Control.Dock = DockStyle.Fill;
            this.collections[length].Tab.Name = "xtraTabPage" + (number + 1).ToString();
            this.collections[length].Tab.Size = new Size(313, 354);
            this.collections[length].Tab.ResumeLayout(false);

            this.collections[length].Control.AddEventListenerNew(new CollectionControl.NewCollection(this.NewCollectionTab));
            this.collections[length].Control.AddEventListenerDelete(new CollectionControl.DeleteCollection(this.DeleteCollectionTab));
            this.collections[length].Control.Id = number;
            this.gamutViewerController.ToAddGamutAndBind(this.collections[length], "Set" + (number + 1).ToString(), defaultColor[number]);

            if (this.collections.Count >= MaxNumberOfCollections)
            {
                foreach (TabWithControl tabWithControl in this.collections)
                {
                    tabWithControl.Control.AddCollectionButtonEnabled = false;
                }
            }
            this.xtraTabControl1.SelectedTabPage = this.collections[length].Tab;
        }

        private void DeleteCollectionTab(CollectionControl collectionControlControlToDelete)
        {
            if (this.collections.Count >= MaxNumberOfCollections)
            {
                foreach (TabWithControl tabWithControl in this.collections)
                {
                    tabWithControl.Control.AddCollectionButtonEnabled = true;
                }
            }
            if (this.collections.Count == 1)
            {
                return;
            }
            for (int i = 0; i < this.collections.Count; i++)
            {
                if (this.collections[i].Control == collectionControlControlToDelete)
                {
                    this.reusableIndex.Add(this.collections[i].Control.Id);
                    this.xtraTabControl1.TabPages.Remove(this.collections[i].Tab);
                    this.collections.RemoveAt(i);
                }
            }

            if (this.collections.Count == 1)
            {
                this.collections[0].Control.DeleteButtonEnabled = false;
            }
        }

        private Int32 NextNumber()
        {
            if (this.reusableIndex.Count > 0)
            {
                int next = this.reusableIndex[0];
                this.reusableIndex.RemoveAt(0);
                return next;
            }
            else
            {
                return this.indexCount++;
            }
        }

        private void dockPanelDetailView_DoubleClick(object sender, EventArgs e)
        {
            if (this.dockPanelDetailView.Height == this.detailViewMinHeight)
                this.dockPanelDetailView.Height = this.detailViewOldHeight;
            else
            {
                this.detailViewOldHeight = this.dockPanelDetailView.Height;
                this.dockPanelDetailView.Height = 0;
                this.detailViewMinHeight = this.dockPanelDetailView.Height;
            }
        }
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GamutViewerForm));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.repositoryItemButtonRemoveStandard = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockPanelColections = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.panelContainer1 = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanelGamut3D = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel2_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.gamutLab3D = new Selratia.UI.GamutViewer3D.GamutLab3D();
            this.dockPanelDetailView = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.scrollableControlDetailsView = new DevExpress.XtraEditors.XtraScrollableControl();
            this.labelControlIinformation = new DevExpress.XtraEditors.LabelControl();
            this.detailViewControl = new DataBrowser.DetailView.DetailViewControl();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonRemoveStandard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.dockPanelColections.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.panelContainer1.SuspendLayout();
            this.dockPanelGamut3D.SuspendLayout();
            this.dockPanel2_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gamutLab3D)).BeginInit();
            this.dockPanelDetailView.SuspendLayout();
            this.controlContainer1.SuspendLayout();
            this.scrollableControlDetailsView.SuspendLayout();
            this.SuspendLayout();
            // 
            // repositoryItemButtonRemoveStandard
            // 
            resources.ApplyResources(this.repositoryItemButtonRemoveStandard, "repositoryItemButtonRemoveStandard");
            serializableAppearanceObject1.Options.UseForeColor = true;
            this.repositoryItemButtonRemoveStandard.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons"))), resources.GetString("repositoryItemButtonRemoveStandard.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons7"))), new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons8")))), serializableAppearanceObject1, resources.GetString("repositoryItemButtonRemoveStandard.Buttons9"), resources.GetObject("repositoryItemButtonRemoveStandard.Buttons10"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons11"))), ((bool)(resources.GetObject("repositoryItemButtonRemoveStandard.Buttons12"))))});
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
            this.dockPanelColections,
            this.panelContainer1});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // dockPanelColections
            // 
            this.dockPanelColections.Controls.Add(this.dockPanel1_Container);
            this.dockPanelColections.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelColections.ID = new System.Guid("1873ca62-8b65-437c-b2a0-866cc37b7b18");
            resources.ApplyResources(this.dockPanelColections, "dockPanelColections");
            this.dockPanelColections.Name = "dockPanelColections";
            this.dockPanelColections.Options.AllowFloating = false;
            this.dockPanelColections.Options.FloatOnDblClick = false;
            this.dockPanelColections.OriginalSize = new System.Drawing.Size(445, 200);
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.xtraTabControl1);
            resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            // 
            // panelContainer1
            // 
            this.panelContainer1.Controls.Add(this.dockPanelGamut3D);
            this.panelContainer1.Controls.Add(this.dockPanelDetailView);
            this.panelContainer1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.panelContainer1.FloatSize = new System.Drawing.Size(200, 271);
            this.panelContainer1.ID = new System.Guid("4b40aefc-321c-44cc-a058-403e733545fb");
            resources.ApplyResources(this.panelContainer1, "panelContainer1");
            this.panelContainer1.Name = "panelContainer1";
            this.panelContainer1.OriginalSize = new System.Drawing.Size(1239, 200);
            // 
            // dockPanelGamut3D
            // 
            this.dockPanelGamut3D.Controls.Add(this.dockPanel2_Container);
            this.dockPanelGamut3D.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.dockPanelGamut3D.FloatSize = new System.Drawing.Size(200, 271);
            this.dockPanelGamut3D.ID = new System.Guid("f20a08e5-e6b4-43bb-9ec6-10d8bf77de09");
            resources.ApplyResources(this.dockPanelGamut3D, "dockPanelGamut3D");
            this.dockPanelGamut3D.Name = "dockPanelGamut3D";
            this.dockPanelGamut3D.Options.AllowFloating = false;
            this.dockPanelGamut3D.Options.FloatOnDblClick = false;
            this.dockPanelGamut3D.OriginalSize = new System.Drawing.Size(1239, 828);
            // 
            // dockPanel2_Container
            // 
            this.dockPanel2_Container.Controls.Add(this.gamutLab3D);
            resources.ApplyResources(this.dockPanel2_Container, "dockPanel2_Container");
            this.dockPanel2_Container.Name = "dockPanel2_Container";
            // 
            // gamutLab3D
            // 
            resources.ApplyResources(this.gamutLab3D, "gamutLab3D");
            this.gamutLab3D.Name = "gamutLab3D";
            this.gamutLab3D.ShowSelection = false;
            // 
            // dockPanelDetailView
            // 
            this.dockPanelDetailView.Controls.Add(this.controlContainer1);
            this.dockPanelDetailView.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.dockPanelDetailView.ID = new System.Guid("6b3ffeca-17ac-4cf0-b58c-291d54f424a3");
            resources.ApplyResources(this.dockPanelDetailView, "dockPanelDetailView");
            this.dockPanelDetailView.Name = "dockPanelDetailView";
            this.dockPanelDetailView.OriginalSize = new System.Drawing.Size(1239, 190);
            this.dockPanelDetailView.DoubleClick += new System.EventHandler(this.dockPanelDetailView_DoubleClick);
            // 
            // controlContainer1
            // 
            this.controlContainer1.Controls.Add(this.scrollableControlDetailsView);
            resources.ApplyResources(this.controlContainer1, "controlContainer1");
            this.controlContainer1.Name = "controlContainer1";
            // 
            // scrollableControlDetailsView
            // 
            this.scrollableControlDetailsView.Controls.Add(this.labelControlIinformation);
            this.scrollableControlDetailsView.Controls.Add(this.detailViewControl);
            resources.ApplyResources(this.scrollableControlDetailsView, "scrollableControlDetailsView");
            this.scrollableControlDetailsView.Name = "scrollableControlDetailsView";
            // 
            // labelControlIinformation
            // 
            resources.ApplyResources(this.labelControlIinformation, "labelControlIinformation");
            this.labelControlIinformation.Name = "labelControlIinformation";
            // 
            // detailViewControl
            // 
            this.detailViewControl.ColibriNode = null;
            this.detailViewControl.DataRow = null;
            resources.ApplyResources(this.detailViewControl, "detailViewControl");
            this.detailViewControl.IsInitialized = false;
            this.detailViewControl.Name = "detailViewControl";
            // 
            // GamutViewerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContainer1);
            this.Controls.Add(this.dockPanelColections);
            this.Name = "GamutViewerForm";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonRemoveStandard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.dockPanelColections.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.panelContainer1.ResumeLayout(false);
            this.dockPanelGamut3D.ResumeLayout(false);
            this.dockPanel2_Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gamutLab3D)).EndInit();
            this.dockPanelDetailView.ResumeLayout(false);
            this.controlContainer1.ResumeLayout(false);
            this.scrollableControlDetailsView.ResumeLayout(false);
            this.scrollableControlDetailsView.PerformLayout();

            this.ResumeLayout();
        }
        #endregion
    }
}
