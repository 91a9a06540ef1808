/*
 * Hosts a 3D Lab view and a collapsible panel of check boxes and a track bar that control how the
 * view is drawn. Each editor's change handler pushes its value into the 3D control's Settings or
 * engine scale, redraws, and then copies the state of every editor into the per-user config stored
 * under SettingsName. When the 3D control raises Load, the stored config is copied back into the
 * editors. The handlers that fire during that copy apply each changed value to the view, while
 * inSaveMode stops them from writing a half-restored config back. The expand check box switches
 * the settings panel between zero height and its designer height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C15;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Computation;
using Selratia.Controls.UI;
using Selratia.Print;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using C5.Windows.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Selratia.Mosaic.CIELab3D;


namespace Selratia.UI.GamutViewer3D
{
    public class GamutLab3D : DetachableUserControl, IRepaintable, ISupportInitialize
    {
        /// <summary>
        /// Expanded height of the settings panel, read from the designer layout right after
        /// InitializeComponent; UpdateView uses it when checkEditExpand is checked.
        /// </summary>
        private readonly int minHeightSettingsPanel;
        /// <summary>
        /// Key passed to GetGamutView3DConfig on both load and save, so both read and write the
        /// same config entry.
        /// </summary>
        private const string SettingsName = "myGamutViewer3D";
        /// <summary>
        /// Base unit for sphere size: size = MinSphereSize * (track value + 1), so track value 0
        /// gives 0.5 and 3 gives 2.0.
        /// </summary>
        private const float MinSphereSize = 0.5f;
        /// <summary>
        /// True only while UpdateDisplayFromFileSettings is setting editor values;
        /// UpdateFileSettingsFromDisplay returns at once while it is set.
        /// </summary>
        private bool inSaveMode;

        /// <summary>
        /// Hidden from designer serialization so the forwarded value is never written into designer
        /// code; it reads and writes ShowSelectionPointer, which is a different setting from the
        /// ShowSelection flag set in the constructor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowSelection
        {
            get { return CIELab3DControl1.Settings.ShowSelectionPointer; }
            set { CIELab3DControl1.Settings.ShowSelectionPointer = value; }
        }

        public GamutLab3D()
        {
            InitializeComponent();

            // Must come after InitializeComponent, because the panel's height is only known once
            // its resources are applied.
            this.minHeightSettingsPanel = this.panelControlViewSettings.Height;
            DevExpressHelperWin.SetImagesFromSkin(this.checkEditExpand);

            // Matches the size that track value 0 produces, so view and track bar agree before any
            // stored settings are loaded.
            CIELab3DControl1.Settings.SphereSize = MinSphereSize;
            // Настраиваем камеру на интересующее нас место: на внутренность гаммы, 
            // чтобы наглядно смотреть на внутренний объем.
            CIELab3DControl1.EngineNew.SetViewSegment(120f, 300, 300, 60, 0, 0);
            CIELab3DControl1.Settings.ShowSelection = true;
            // Applies the initial expanded or collapsed state of the settings panel before the
            // user touches anything.
            this.UpdateView();
        }

        public IEngineNew Engine => CIELab3DControl1.EngineNew;

        private void UpdateView()
        {
            // A collapsed panel gets height 0; an expanded one gets back the height saved in
            // minHeightSettingsPanel.
            this.panelControlViewSettings.Height = this.checkEditExpand.Checked ? this.minHeightSettingsPanel : 0;
            // newX holds the vertical position that places the expand check box just above the
            // panel, e.g. control height 500, panel 200, check box 20 gives 280.
            int newX = Height - this.panelControlViewSettings.Height - this.checkEditExpand.Height;
            this.checkEditExpand.Location = new Point(this.checkEditExpand.Location.X, newX);

            // In the designer the 3D control is not refreshed; only the layout changes.
            if (!DesignMode)
            {
                this.CIELab3DControl1.Refresh();
            }
        }

        public void Repaint(Graphics graphics, System.Drawing.Rectangle bounds)
        {
        }

        public void BeginInit() { }

        public void EndInit() { }

        private void checkEditUseSpheres_CheckedChanged(object sender, EventArgs e)
        {
            // Spheres on or off; the sphere-size track bar is enabled only when spheres are used.
            CIELab3DControl1.Settings.UseSpheres = checkEditUseSpheres.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
            this.trackBarControl1.Enabled = checkEditUseSpheres.Checked;
        }

        private void checkEditExpand_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateView();
        }


#pragma warning disable 612
        private void UpdateDisplayFromFileSettings()
        {
            this.inSaveMode = true;

            // Returns the config stored under SettingsName; its values are pushed into the editors
            // below.
            UserSettings.GamutViewer3DConfig config = UserSettings.Instance.GetGamutView3DConfig(SettingsName);
            // Setting Checked raises CheckedChanged only when the value actually changes, and that
            // handler then updates the 3D view.
            this.checkEditUseSpheres.Checked = config.UseSpheres;
            this.checkEditUseLCH.Checked = config.UseLCH;

            this.checkEditShowAB.Checked = config.ShowAb;
            this.checkEditShowLA.Checked = config.ShowLa;
            this.checkEditShowLB.Checked = config.ShowLb;

            this.checkEditShowCylinder.Checked = config.ShowCylinder;
            this.checkEditShowCH.Checked = config.ShowChPlane;

            this.checkEditShowAxis.Checked = config.ShowAxis;

            this.checkEditShowMesh.Checked = config.ShowMesh;
            this.checkEditShowWireframe.Checked = config.ShowWireframe;

            // Stored SphereSize counts from 1 while the track bar counts from 0, e.g. stored 3
            // becomes track value 2 and sphere size 1.5.
            this.trackBarControl1.Value = config.SphereSize - 1;
            // Set directly, because the UseSpheres handler does not run when its check state is
            // already equal to the stored value.
            this.trackBarControl1.Enabled = checkEditUseSpheres.Checked;

            this.checkStretchLAxis.Checked = config.StretchLAxis;
            this.checkEditLightMoves.Checked = config.CameraLight;

            // Cleared last, so later edits made by the user are saved again.
            this.inSaveMode = false;
        }
#pragma warning restore 612




#pragma warning disable 612
        private void UpdateFileSettingsFromDisplay()
        {
            // Skips saving during a restore, so a handler fired by the first restored field cannot
            // overwrite fields not yet read.
            if (this.inSaveMode)
            {
                return;
            }

            // Every editor's state is written on each change, so the config always mirrors the
            // whole panel, not just the editor that changed.
            UserSettings.GamutViewer3DConfig config = UserSettings.Instance.GetGamutView3DConfig(SettingsName);
            config.UseSpheres = checkEditUseSpheres.Checked;
            config.UseLCH = checkEditUseLCH.Checked;

            config.ShowAb = checkEditShowAB.Checked;
            config.ShowLa = checkEditShowLA.Checked;
            config.ShowLb = checkEditShowLB.Checked;

            config.ShowCylinder = checkEditShowCylinder.Checked;
            config.ShowChPlane = checkEditShowCH.Checked;

            config.ShowAxis = checkEditShowAxis.Checked;

            config.ShowMesh = checkEditShowMesh.Checked;
            config.ShowWireframe = checkEditShowWireframe.Checked;

            // Inverse of the load mapping: track value 2 is stored as 3.
            config.SphereSize = this.trackBarControl1.Value + 1;

            config.StretchLAxis = checkStretchLAxis.Checked;
            config.CameraLight = checkEditLightMoves.Checked;
        }
#pragma warning restore 612




        /// <summary>
        /// Stored settings are applied only once the 3D control has loaded, after the constructor
        /// defaults.
        /// </summary>
        private void CIELab3DControl1_Load(object sender, EventArgs e)
        {
            UpdateDisplayFromFileSettings();
        }

        private void checkEditUseLCH_CheckedChanged(object sender, EventArgs e)
        {
            // Lab and LCh modes are exclusive: the Lab plane and ab-position panels are shown and
            // enabled only without LCh, the LCh plane and Ch-position panels only with it.
            CIELab3DControl1.Settings.UseLCh = checkEditUseLCH.Checked;
            this.panelControlLab.Visible = !checkEditUseLCH.Checked;
            this.panelControlLab.Enabled = !checkEditUseLCH.Checked;
            this.panelControlLch.Visible = checkEditUseLCH.Checked;
            this.panelControlLch.Enabled = checkEditUseLCH.Checked;
            this.panelControlPositionCh.Visible = checkEditUseLCH.Checked;
            this.panelControlPositionCh.Enabled = checkEditUseLCH.Checked;
            this.panelControlPositionAb.Visible = !checkEditUseLCH.Checked;
            this.panelControlPositionAb.Enabled = !checkEditUseLCH.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowAB_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneAb = checkEditShowAB.Checked;
            CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowLA_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneLa = checkEditShowLA.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowLB_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneLb = checkEditShowLB.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowCH_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneCh = checkEditShowCH.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowCylinder_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowPlaneCylinder = checkEditShowCylinder.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowMesh_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowMesh = checkEditShowMesh.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowWireframe_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowWireframe = checkEditShowWireframe.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkEditShowAxis_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.ShowAxis = checkEditShowAxis.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void trackBarControl1_EditValueChanged(object sender, EventArgs e)
        {
            // Track value 4 gives 0.5 * 5 = 2.5.
            CIELab3DControl1.Settings.SphereSize = MinSphereSize * (this.trackBarControl1.Value + 1);
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }

        private void checkStretchLAxis_CheckedChanged(object sender, EventArgs e)
        {
            // Stretch scales the first engine axis by 2.5 and leaves the others at 1; unchecking
            // restores uniform scale.
            if (this.checkStretchLAxis.Checked)
            {
                this.CIELab3DControl1.EngineNew.SetScale(2.5f, 1f, 1f);
            }
            else
            {
                this.CIELab3DControl1.EngineNew.SetScale(1f, 1f, 1f);
            }

            this.UpdateFileSettingsFromDisplay();
            // A scale change is redrawn through the engine's Render, not through Refresh of the
            // control.
            CIELab3DControl1.EngineNew.Render();
        }

        private void checkEditLightMoves_CheckedChanged(object sender, EventArgs e)
        {
            CIELab3DControl1.Settings.LightMovesWithObserver = checkEditLightMoves.Checked;
            this.CIELab3DControl1.Refresh();
            UpdateFileSettingsFromDisplay();
        }


        #region Component Designer generated code


        /// <summary>
        /// Disposes the designer component container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Private Variables

        private System.ComponentModel.IContainer components;
        private Selratia.Mosaic.CIELab3D.CieLab3DControl CIELab3DControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditExpand;
        private DevExpress.XtraEditors.PanelControl panelControlViewSettings;
        private DevExpress.XtraEditors.CheckEdit checkEditUseSpheres;
        private DevExpress.XtraEditors.CheckEdit checkEditUseLCH;
        private DevExpress.XtraEditors.PanelControl panelControlLab;
        private DevExpress.XtraEditors.CheckEdit checkEditShowLB;
        private DevExpress.XtraEditors.CheckEdit checkEditShowLA;
        private DevExpress.XtraEditors.CheckEdit checkEditShowAB;
        private DevExpress.XtraEditors.PanelControl panelControlLch;
        private DevExpress.XtraEditors.CheckEdit checkEditShowCylinder;
        private DevExpress.XtraEditors.CheckEdit checkEditShowCH;
        private DevExpress.XtraEditors.CheckEdit checkEditShowMesh;
        private DevExpress.XtraEditors.CheckEdit checkEditShowWireframe;
        private DevExpress.XtraEditors.CheckEdit checkEditShowAxis;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl1;
        private DevExpress.XtraEditors.CheckEdit checkStretchLAxis;
        private DevExpress.XtraEditors.CheckEdit checkEditLightMoves;
        internal DevExpress.XtraEditors.TextEdit textEditDistance;
        internal DevExpress.XtraEditors.TextEdit textEditTheta;
        internal DevExpress.XtraEditors.TextEdit textEditPhi;
        private DevExpress.XtraEditors.LabelControl labelControlDistance;
        private DevExpress.XtraEditors.LabelControl labelControlTheta;
        private DevExpress.XtraEditors.LabelControl labelControlPhi;
        internal DevExpress.XtraEditors.TextEdit textEditPositionB;
        internal DevExpress.XtraEditors.TextEdit textEditPositionA;
        internal DevExpress.XtraEditors.TextEdit textEditPositionL;
        private DevExpress.XtraEditors.LabelControl labelControlPositionB;
        private DevExpress.XtraEditors.LabelControl labelControlPositionA;
        private DevExpress.XtraEditors.LabelControl labelControlPositionL;
        internal DevExpress.XtraEditors.SimpleButton CenterSelectionButton;
        private DevExpress.XtraEditors.PanelControl panelControlPositionCh;
        internal DevExpress.XtraEditors.TextEdit textEditPositionH;
        private DevExpress.XtraEditors.LabelControl labelControlPositionC;
        internal DevExpress.XtraEditors.TextEdit textEditPositionC;
        private DevExpress.XtraEditors.LabelControl labelControlPositionH;
        private DevExpress.XtraEditors.PanelControl panelControlPositionAb;

        #endregion

        /// <summary>
        /// Resource keys supply layout and captions; the handlers wired here are what make restored
        /// settings take effect. The position text boxes and CenterSelectionButton get no handlers
        /// in this class and are internal, so other code in the assembly can reach them.
        /// SetChildIndex puts the settings panel in front of the expand check box, and both in
        /// front of the 3D view.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GamutLab3D));
            this.checkEditExpand = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlViewSettings = new DevExpress.XtraEditors.PanelControl();
            this.panelControlPositionAb = new DevExpress.XtraEditors.PanelControl();
            this.textEditPositionA = new DevExpress.XtraEditors.TextEdit();
            this.labelControlPositionA = new DevExpress.XtraEditors.LabelControl();
            this.labelControlPositionB = new DevExpress.XtraEditors.LabelControl();
            this.textEditPositionB = new DevExpress.XtraEditors.TextEdit();
            this.panelControlPositionCh = new DevExpress.XtraEditors.PanelControl();
            this.textEditPositionH = new DevExpress.XtraEditors.TextEdit();
            this.labelControlPositionC = new DevExpress.XtraEditors.LabelControl();
            this.textEditPositionC = new DevExpress.XtraEditors.TextEdit();
            this.labelControlPositionH = new DevExpress.XtraEditors.LabelControl();
            this.CenterSelectionButton = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlLch = new DevExpress.XtraEditors.PanelControl();
            this.checkEditShowCylinder = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowCH = new DevExpress.XtraEditors.CheckEdit();
            this.textEditPositionL = new DevExpress.XtraEditors.TextEdit();
            this.labelControlPositionL = new DevExpress.XtraEditors.LabelControl();
            this.textEditDistance = new DevExpress.XtraEditors.TextEdit();
            this.textEditTheta = new DevExpress.XtraEditors.TextEdit();
            this.textEditPhi = new DevExpress.XtraEditors.TextEdit();
            this.labelControlDistance = new DevExpress.XtraEditors.LabelControl();
            this.labelControlTheta = new DevExpress.XtraEditors.LabelControl();
            this.labelControlPhi = new DevExpress.XtraEditors.LabelControl();
            this.checkEditLightMoves = new DevExpress.XtraEditors.CheckEdit();
            this.checkStretchLAxis = new DevExpress.XtraEditors.CheckEdit();
            this.trackBarControl1 = new DevExpress.XtraEditors.TrackBarControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditShowAxis = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowMesh = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowWireframe = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlLab = new DevExpress.XtraEditors.PanelControl();
            this.checkEditShowLB = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowLA = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowAB = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseLCH = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseSpheres = new DevExpress.XtraEditors.CheckEdit();
            this.CIELab3DControl1 = new Selratia.Mosaic.CIELab3D.CieLab3DControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlViewSettings)).BeginInit();
            this.panelControlViewSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlPositionAb)).BeginInit();
            this.panelControlPositionAb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionA.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlPositionCh)).BeginInit();
            this.panelControlPositionCh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLch)).BeginInit();
            this.panelControlLch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowCylinder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowCH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDistance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTheta.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPhi.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLightMoves.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkStretchLAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowMesh.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowWireframe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLab)).BeginInit();
            this.panelControlLab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLA.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseLCH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseSpheres.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditExpand
            // 
            resources.ApplyResources(this.checkEditExpand, "checkEditExpand");
            this.checkEditExpand.Name = "checkEditExpand";
            this.checkEditExpand.Properties.Caption = resources.GetString("checkEditExpand.Properties.Caption");
            this.checkEditExpand.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style16;
            this.checkEditExpand.CheckedChanged += new System.EventHandler(this.checkEditExpand_CheckedChanged);
            // 
            // panelControlViewSettings
            // 
            resources.ApplyResources(this.panelControlViewSettings, "panelControlViewSettings");
            this.panelControlViewSettings.Controls.Add(this.checkEditUseLCH);
            this.panelControlViewSettings.Controls.Add(this.panelControlPositionAb);
            this.panelControlViewSettings.Controls.Add(this.panelControlPositionCh);
            this.panelControlViewSettings.Controls.Add(this.CenterSelectionButton);
            this.panelControlViewSettings.Controls.Add(this.panelControlLch);
            this.panelControlViewSettings.Controls.Add(this.textEditPositionL);
            this.panelControlViewSettings.Controls.Add(this.labelControlPositionL);
            this.panelControlViewSettings.Controls.Add(this.textEditDistance);
            this.panelControlViewSettings.Controls.Add(this.textEditTheta);
            this.panelControlViewSettings.Controls.Add(this.textEditPhi);
            this.panelControlViewSettings.Controls.Add(this.labelControlDistance);
            this.panelControlViewSettings.Controls.Add(this.labelControlTheta);
            this.panelControlViewSettings.Controls.Add(this.labelControlPhi);
            this.panelControlViewSettings.Controls.Add(this.checkEditLightMoves);
            this.panelControlViewSettings.Controls.Add(this.checkStretchLAxis);
            this.panelControlViewSettings.Controls.Add(this.trackBarControl1);
            this.panelControlViewSettings.Controls.Add(this.labelControl1);
            this.panelControlViewSettings.Controls.Add(this.checkEditShowAxis);
            this.panelControlViewSettings.Controls.Add(this.checkEditShowMesh);
            this.panelControlViewSettings.Controls.Add(this.checkEditShowWireframe);
            this.panelControlViewSettings.Controls.Add(this.panelControlLab);
            this.panelControlViewSettings.Controls.Add(this.checkEditUseSpheres);
            this.panelControlViewSettings.Name = "panelControlViewSettings";
            // 
            // panelControlPositionAb
            // 
            resources.ApplyResources(this.panelControlPositionAb, "panelControlPositionAb");
            this.panelControlPositionAb.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlPositionAb.Controls.Add(this.textEditPositionA);
            this.panelControlPositionAb.Controls.Add(this.labelControlPositionA);
            this.panelControlPositionAb.Controls.Add(this.labelControlPositionB);
            this.panelControlPositionAb.Controls.Add(this.textEditPositionB);
            this.panelControlPositionAb.Name = "panelControlPositionAb";
            // 
            // textEditPositionA
            // 
            resources.ApplyResources(this.textEditPositionA, "textEditPositionA");
            this.textEditPositionA.Name = "textEditPositionA";
            // 
            // labelControlPositionA
            // 
            resources.ApplyResources(this.labelControlPositionA, "labelControlPositionA");
            this.labelControlPositionA.Name = "labelControlPositionA";
            // 
            // labelControlPositionB
            // 
            resources.ApplyResources(this.labelControlPositionB, "labelControlPositionB");
            this.labelControlPositionB.Name = "labelControlPositionB";
            // 
            // textEditPositionB
            // 
            resources.ApplyResources(this.textEditPositionB, "textEditPositionB");
            this.textEditPositionB.Name = "textEditPositionB";
            // 
            // panelControlPositionCh
            // 
            resources.ApplyResources(this.panelControlPositionCh, "panelControlPositionCh");
            this.panelControlPositionCh.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlPositionCh.Controls.Add(this.textEditPositionH);
            this.panelControlPositionCh.Controls.Add(this.labelControlPositionC);
            this.panelControlPositionCh.Controls.Add(this.textEditPositionC);
            this.panelControlPositionCh.Controls.Add(this.labelControlPositionH);
            this.panelControlPositionCh.Name = "panelControlPositionCh";
            // 
            // textEditPositionH
            // 
            resources.ApplyResources(this.textEditPositionH, "textEditPositionH");
            this.textEditPositionH.Name = "textEditPositionH";
            // 
            // labelControlPositionC
            // 
            resources.ApplyResources(this.labelControlPositionC, "labelControlPositionC");
            this.labelControlPositionC.Name = "labelControlPositionC";
            // 
            // textEditPositionC
            // 
            resources.ApplyResources(this.textEditPositionC, "textEditPositionC");
            this.textEditPositionC.Name = "textEditPositionC";
            // 
            // labelControlPositionH
            // 
            resources.ApplyResources(this.labelControlPositionH, "labelControlPositionH");
            this.labelControlPositionH.Name = "labelControlPositionH";
            // 
            // CenterSelectionButton
            // 
            resources.ApplyResources(this.CenterSelectionButton, "CenterSelectionButton");
            this.CenterSelectionButton.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("CenterSelectionButton.Appearance.Font")));
            this.CenterSelectionButton.Appearance.Options.UseFont = true;
            this.CenterSelectionButton.Name = "CenterSelectionButton";
            // 
            // panelControlLch
            // 
            resources.ApplyResources(this.panelControlLch, "panelControlLch");
            this.panelControlLch.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlLch.Controls.Add(this.checkEditShowCylinder);
            this.panelControlLch.Controls.Add(this.checkEditShowCH);
            this.panelControlLch.Name = "panelControlLch";
            // 
            // checkEditShowCylinder
            // 
            resources.ApplyResources(this.checkEditShowCylinder, "checkEditShowCylinder");
            this.checkEditShowCylinder.Name = "checkEditShowCylinder";
            this.checkEditShowCylinder.Properties.Caption = resources.GetString("checkEditShowCylinder.Properties.Caption");
            this.checkEditShowCylinder.CheckedChanged += new System.EventHandler(this.checkEditShowCylinder_CheckedChanged);
            // 
            // checkEditShowCH
            // 
            resources.ApplyResources(this.checkEditShowCH, "checkEditShowCH");
            this.checkEditShowCH.Name = "checkEditShowCH";
            this.checkEditShowCH.Properties.Caption = resources.GetString("checkEditShowCH.Properties.Caption");
            this.checkEditShowCH.CheckedChanged += new System.EventHandler(this.checkEditShowCH_CheckedChanged);
            // 
            // textEditPositionL
            // 
            resources.ApplyResources(this.textEditPositionL, "textEditPositionL");
            this.textEditPositionL.Name = "textEditPositionL";
            // 
            // labelControlPositionL
            // 
            resources.ApplyResources(this.labelControlPositionL, "labelControlPositionL");
            this.labelControlPositionL.Name = "labelControlPositionL";
            // 
            // textEditDistance
            // 
            resources.ApplyResources(this.textEditDistance, "textEditDistance");
            this.textEditDistance.Name = "textEditDistance";
            // 
            // textEditTheta
            // 
            resources.ApplyResources(this.textEditTheta, "textEditTheta");
            this.textEditTheta.Name = "textEditTheta";
            // 
            // textEditPhi
            // 
            resources.ApplyResources(this.textEditPhi, "textEditPhi");
            this.textEditPhi.Name = "textEditPhi";
            // 
            // labelControlDistance
            // 
            resources.ApplyResources(this.labelControlDistance, "labelControlDistance");
            this.labelControlDistance.Name = "labelControlDistance";
            // 
            // labelControlTheta
            // 
            resources.ApplyResources(this.labelControlTheta, "labelControlTheta");
            this.labelControlTheta.Name = "labelControlTheta";
            // 
            // labelControlPhi
            // 
            resources.ApplyResources(this.labelControlPhi, "labelControlPhi");
            this.labelControlPhi.Name = "labelControlPhi";
            // 
            // checkEditLightMoves
            // 
            resources.ApplyResources(this.checkEditLightMoves, "checkEditLightMoves");
            this.checkEditLightMoves.Name = "checkEditLightMoves";
            this.checkEditLightMoves.Properties.Caption = resources.GetString("checkEditLightMoves.Properties.Caption");
            this.checkEditLightMoves.CheckedChanged += new System.EventHandler(this.checkEditLightMoves_CheckedChanged);
            // 
            // checkStretchLAxis
            // 
            resources.ApplyResources(this.checkStretchLAxis, "checkStretchLAxis");
            this.checkStretchLAxis.Name = "checkStretchLAxis";
            this.checkStretchLAxis.Properties.Caption = resources.GetString("checkStretchLAxis.Properties.Caption");
            this.checkStretchLAxis.CheckedChanged += new System.EventHandler(this.checkStretchLAxis_CheckedChanged);
            // 
            // trackBarControl1
            // 
            resources.ApplyResources(this.trackBarControl1, "trackBarControl1");
            this.trackBarControl1.Name = "trackBarControl1";
            this.trackBarControl1.EditValueChanged += new System.EventHandler(this.trackBarControl1_EditValueChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // checkEditShowAxis
            // 
            resources.ApplyResources(this.checkEditShowAxis, "checkEditShowAxis");
            this.checkEditShowAxis.Name = "checkEditShowAxis";
            this.checkEditShowAxis.Properties.Caption = resources.GetString("checkEditShowAxis.Properties.Caption");
            this.checkEditShowAxis.CheckedChanged += new System.EventHandler(this.checkEditShowAxis_CheckedChanged);
            // 
            // checkEditShowMesh
            // 
            resources.ApplyResources(this.checkEditShowMesh, "checkEditShowMesh");
            this.checkEditShowMesh.Name = "checkEditShowMesh";
            this.checkEditShowMesh.Properties.Caption = resources.GetString("checkEditShowMesh.Properties.Caption");
            this.checkEditShowMesh.CheckedChanged += new System.EventHandler(this.checkEditShowMesh_CheckedChanged);
            // 
            // checkEditShowWireframe
            // 
            resources.ApplyResources(this.checkEditShowWireframe, "checkEditShowWireframe");
            this.checkEditShowWireframe.Name = "checkEditShowWireframe";
            this.checkEditShowWireframe.Properties.Caption = resources.GetString("checkEditShowWireframe.Properties.Caption");
            this.checkEditShowWireframe.CheckedChanged += new System.EventHandler(this.checkEditShowWireframe_CheckedChanged);
            // 
            // panelControlLab
            // 
            resources.ApplyResources(this.panelControlLab, "panelControlLab");
            this.panelControlLab.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlLab.Controls.Add(this.checkEditShowLB);
            this.panelControlLab.Controls.Add(this.checkEditShowLA);
            this.panelControlLab.Controls.Add(this.checkEditShowAB);
            this.panelControlLab.Name = "panelControlLab";
            // 
            // checkEditShowLB
            // 
            resources.ApplyResources(this.checkEditShowLB, "checkEditShowLB");
            this.checkEditShowLB.Name = "checkEditShowLB";
            this.checkEditShowLB.Properties.Caption = resources.GetString("checkEditShowLB.Properties.Caption");
            this.checkEditShowLB.CheckedChanged += new System.EventHandler(this.checkEditShowLB_CheckedChanged);
            // 
            // checkEditShowLA
            // 
            resources.ApplyResources(this.checkEditShowLA, "checkEditShowLA");
            this.checkEditShowLA.Name = "checkEditShowLA";
            this.checkEditShowLA.Properties.Caption = resources.GetString("checkEditShowLA.Properties.Caption");
            this.checkEditShowLA.CheckedChanged += new System.EventHandler(this.checkEditShowLA_CheckedChanged);
            // 
            // checkEditShowAB
            // 
            resources.ApplyResources(this.checkEditShowAB, "checkEditShowAB");
            this.checkEditShowAB.Name = "checkEditShowAB";
            this.checkEditShowAB.Properties.Caption = resources.GetString("checkEditShowAB.Properties.Caption");
            this.checkEditShowAB.CheckedChanged += new System.EventHandler(this.checkEditShowAB_CheckedChanged);
            // 
            // checkEditUseLCH
            // 
            resources.ApplyResources(this.checkEditUseLCH, "checkEditUseLCH");
            this.checkEditUseLCH.Name = "checkEditUseLCH";
            this.checkEditUseLCH.Properties.Caption = resources.GetString("checkEditUseLCH.Properties.Caption");
            this.checkEditUseLCH.CheckedChanged += new System.EventHandler(this.checkEditUseLCH_CheckedChanged);
            // 
            // checkEditUseSpheres
            // 
            resources.ApplyResources(this.checkEditUseSpheres, "checkEditUseSpheres");
            this.checkEditUseSpheres.Name = "checkEditUseSpheres";
            this.checkEditUseSpheres.Properties.Caption = resources.GetString("checkEditUseSpheres.Properties.Caption");
            this.checkEditUseSpheres.CheckedChanged += new System.EventHandler(this.checkEditUseSpheres_CheckedChanged);
            // 
            // CIELab3DControl1
            // 
            resources.ApplyResources(this.CIELab3DControl1, "CIELab3DControl1");
            this.CIELab3DControl1.BackColor = System.Drawing.Color.Black;
            this.CIELab3DControl1.Name = "CIELab3DControl1";
            this.CIELab3DControl1.Load += new System.EventHandler(this.CIELab3DControl1_Load);
            // 
            // GamutLab3D
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControlViewSettings);
            this.Controls.Add(this.checkEditExpand);
            this.Controls.Add(this.CIELab3DControl1);
            this.Name = "GamutLab3D";
            this.Controls.SetChildIndex(this.CIELab3DControl1, 0);
            this.Controls.SetChildIndex(this.checkEditExpand, 0);
            this.Controls.SetChildIndex(this.panelControlViewSettings, 0);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlViewSettings)).EndInit();
            this.panelControlViewSettings.ResumeLayout(false);
            this.panelControlViewSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlPositionAb)).EndInit();
            this.panelControlPositionAb.ResumeLayout(false);
            this.panelControlPositionAb.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionA.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlPositionCh)).EndInit();
            this.panelControlPositionCh.ResumeLayout(false);
            this.panelControlPositionCh.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLch)).EndInit();
            this.panelControlLch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowCylinder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowCH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPositionL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDistance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTheta.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPhi.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLightMoves.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkStretchLAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowMesh.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowWireframe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlLab)).EndInit();
            this.panelControlLab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLA.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowAB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseLCH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseSpheres.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

}
