/*
 * Hosts one content control under a caption check box that folds and unfolds it, with an optional
 * toggle that switches between the content's normal and maximum height. Assigning UserControl
 * replaces the content and records both heights. Caption changes are reported to
 * OpenFoldersKeeper.Instance under FolderID, and maximize changes are saved to
 * UserSettings.Instance. Both kinds of change then call UpdateLayout to recompute Height. Up and
 * down buttons raise UpDownClicked with a direction.
 */
namespace Selratia.Controls.UI {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using System.Diagnostics;
    using Selratia.Biz.LocalSettings.Windows;
    using Selratia.Domain;
    using Selratia.Biz.Interfaces.Windows;
    using C5.Windows.Utils;
    using DevExpress.XtraEditors;
    using global::DevExpress.Skins;
    using global::DevExpress.Utils;
    using NPlot.Windows;


    public class FoldablePanel : DevExpress.XtraEditors.XtraUserControl {

        /// <summary>
        /// Hosted content; while null, the body adds no height in UpdateLayout.
        /// </summary>
        private Control userControl = null;
        private Guid folderID = Guid.Empty;

        /// <summary>
        /// Both are captured when UserControl is assigned; maximalSize comes from the content's
        /// MaximumSize, so content left at the default Size.Empty yields a maximized body height of
        /// 0.
        /// </summary>
        protected Size normalSize, maximalSize;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.CheckEdit captionCheckBox;
        private DevExpress.XtraEditors.PanelControl bodyPanel;
        private DevExpress.XtraEditors.CheckEdit checkEditMaximize;
        private DevExpress.XtraEditors.SimpleButton simpleButtonUp;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDown;


        public delegate void UpDownClickedEventHandler(object sender, UpDownClickedEventArgs e);

        [Category("FoldablePanel")]
        public event UpDownClickedEventHandler UpDownClicked;


        public FoldablePanel() {
            this.InitializeComponent();
            // The maximize toggle takes the first image of the skin's maximize glyph as its
            // unchecked picture and the first image of the minimize glyph as its checked picture.
            DevExpressHelperWin.SetImagesFromSkin(this.captionCheckBox);

            Skin currentSkin = FormSkins.GetSkin(this.LookAndFeel);
            ImageCollection imageCollection = ((SkinImage)currentSkin[FormSkins.SkinFormButtonMaximize].Glyph).GetImages();
            this.checkEditMaximize.Properties.PictureUnchecked = imageCollection.Images[0];
            imageCollection = ((SkinImage)currentSkin[FormSkins.SkinFormButtonMinimize].Glyph).GetImages();
            this.checkEditMaximize.Properties.PictureChecked = imageCollection.Images[0];
        }

        /// <summary>
        /// The folder is recorded with FolderType.Unknown; if FolderID was never assigned,
        /// Guid.Empty is passed.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, System.EventArgs e) {
            if(this.captionCheckBox.Checked) {
                OpenFoldersKeeper.Instance.SetFolderOpen(Selratia.Domain.Constants.FolderType.Unknown, this.folderID);
            } else {
                OpenFoldersKeeper.Instance.SetFolderClose(Selratia.Domain.Constants.FolderType.Unknown, this.folderID);
            }
            this.UpdateLayout();
        }

        private void checkEditMaximize_CheckedChanged(object sender, System.EventArgs e) {
            // The setting is one value not keyed by folder, so the last panel toggled decides what
            // every panel restores on Load.
            UserSettings.Instance.FoldablePanelMaximized = this.checkEditMaximize.Checked;
            this.UpdateLayout();
        }


        //! Update panel accordingly to new content and Checked state ;-)
        public void UpdateLayout() {
            // Height is the body's top offset plus the chosen body height; with bodyPanel at Y 24
            // and normalSize height 200, unfolded gives 224 and folded gives 24.
            this.bodyPanel.Visible = this.captionCheckBox.Checked;
            if(this.checkEditMaximize.Checked) {
                this.Height = this.bodyPanel.Location.Y + ((this.captionCheckBox.Checked && this.userControl != null) ? maximalSize.Height : 0);
            } else {
                this.Height = this.bodyPanel.Location.Y + ((this.captionCheckBox.Checked && this.userControl != null) ? normalSize.Height : 0);
            }
        }

        [DefaultValue(false), Category("FoldablePanel")]
        public bool ShowUpButton { [DebuggerStepThrough] set { this.simpleButtonUp.Visible = value; } }
        [DefaultValue(false), Category("FoldablePanel")]
        public bool ShowDownButton { [DebuggerStepThrough] set { this.simpleButtonDown.Visible = value; } }

        [DefaultValue(false), Category("FoldablePanel")]
        public bool Unfolded {
            get { return captionCheckBox.Checked; }
            set { captionCheckBox.Checked = value; }
        }

        [DefaultValue(null), Category("FoldablePanel")]
        public string Caption {
            get { return this.captionCheckBox.Text; }
            set { this.captionCheckBox.Text = value; }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Control UserControl {
            set {
                // Existing children are disposed, not just removed, so replaced content cannot be
                // shown again.
                foreach(Control ctl in this.bodyPanel.Controls) {
                    ctl.Dispose();
                }
                this.bodyPanel.Controls.Clear();
                this.userControl = value;
                // Assigning null leaves the stored sizes and the toggle's visibility unchanged.
                if(this.userControl != null) {
                    // The panel width follows the content width.
                    this.Size = new Size(userControl.Size.Width, this.bodyPanel.Location.Y + userControl.Size.Height);
                    this.bodyPanel.Size = userControl.Size;
                    this.normalSize = userControl.Size;
                    this.maximalSize = userControl.MaximumSize;

                    userControl.Location = new Point(0, 0);
                    userControl.Dock = DockStyle.Fill;
                    this.bodyPanel.Controls.Add(this.userControl);
                    // Content that does not implement ISupportsMaximize also has the toggle
                    // unchecked, so UpdateLayout falls back to normalSize.
                    if(this.userControl is ISupportsMaximize) {
                        this.checkEditMaximize.Visible = true;
                    } else {
                        this.checkEditMaximize.Visible = false;
                        this.checkEditMaximize.Checked = false;
                    }
                }
            }
            get { return this.userControl; }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Guid FolderID {
            [DebuggerStepThrough]
            get { return folderID; }
            [DebuggerStepThrough]
            set { folderID = value; }
        }

        private void FoldablePanel_Load(object sender, System.EventArgs e) {
            // The handler unsubscribes itself, so this setup runs only on the first Load.
            this.Load -= new System.EventHandler(this.FoldablePanel_Load);
            // The maximize handler is attached only here, so toggle changes made before Load
            // neither write UserSettings nor relayout. Because it is attached before the saved
            // value is restored, the restore runs UpdateLayout.
            this.checkEditMaximize.CheckedChanged += new System.EventHandler(this.checkEditMaximize_CheckedChanged);
            // The saved state is restored only when the toggle is shown.
            if(this.checkEditMaximize.Visible) {
                this.checkEditMaximize.Checked = UserSettings.Instance.FoldablePanelMaximized;
            }
        }

        private void simpleButtonDown_Click(object sender, System.EventArgs e) {
            // The event is raised only when a handler is attached.
            if(this.UpDownClicked != null) {
                this.UpDownClicked(this, new UpDownClickedEventArgs(UpDownClickedEventArgs.DIRECTION.DOWN));
            }
        }

        private void simpleButtonUp_Click(object sender, System.EventArgs e) {
            if(this.UpDownClicked != null) {
                this.UpDownClicked(this, new UpDownClickedEventArgs(UpDownClickedEventArgs.DIRECTION.UP));
            }
        }

        protected override void Dispose(bool disposing) {
            // Only the components container is disposed here; the base call disposes child
            // controls.
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and wires the caption, button and Load handlers;
        /// checkEditMaximize gets no handler here. Properties are set between BeginInit and
        /// EndInit, and layout is suspended until the end.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Selratia.Controls.UI.FoldablePanel));
            this.captionCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.bodyPanel = new DevExpress.XtraEditors.PanelControl();
            this.checkEditMaximize = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButtonUp = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDown = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.captionCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bodyPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMaximize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // captionCheckBox
            // 
            resources.ApplyResources(this.captionCheckBox, "captionCheckBox");
            this.captionCheckBox.Name = "captionCheckBox";
            this.captionCheckBox.Properties.Caption = resources.GetString("captionCheckBox.Properties.Caption");
            this.captionCheckBox.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.captionCheckBox.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.captionCheckBox.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
            this.captionCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // bodyPanel
            // 
            resources.ApplyResources(this.bodyPanel, "bodyPanel");
            this.bodyPanel.Appearance.Options.UseBackColor = true;
            this.bodyPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.bodyPanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.bodyPanel.LookAndFeel.UseDefaultLookAndFeel = true;
            this.bodyPanel.Name = "bodyPanel";
            // 
            // checkEditMaximize
            // 
            resources.ApplyResources(this.checkEditMaximize, "checkEditMaximize");
            this.checkEditMaximize.Name = "checkEditMaximize";
            this.checkEditMaximize.Properties.Caption = resources.GetString("checkEditMaximize.Properties.Caption");
            this.checkEditMaximize.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.checkEditMaximize.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.checkEditMaximize.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.checkEditMaximize.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
            // 
            // simpleButtonUp
            // 
            resources.ApplyResources(this.simpleButtonUp, "simpleButtonUp");
            this.simpleButtonUp.Appearance.Font = new System.Drawing.Font("Wingdings", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.simpleButtonUp.Appearance.Options.UseFont = true;
            this.simpleButtonUp.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButtonUp.Name = "simpleButtonUp";
            this.simpleButtonUp.Click += new System.EventHandler(this.simpleButtonUp_Click);
            // 
            // simpleButtonDown
            // 
            resources.ApplyResources(this.simpleButtonDown, "simpleButtonDown");
            this.simpleButtonDown.Appearance.Font = new System.Drawing.Font("Wingdings", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.simpleButtonDown.Appearance.Options.UseFont = true;
            this.simpleButtonDown.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButtonDown.Name = "simpleButtonDown";
            this.simpleButtonDown.Click += new System.EventHandler(this.simpleButtonDown_Click);
            // 
            // FoldablePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.simpleButtonDown);
            this.Controls.Add(this.simpleButtonUp);
            this.Controls.Add(this.checkEditMaximize);
            this.Controls.Add(this.captionCheckBox);
            this.Controls.Add(this.bodyPanel);
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.LookAndFeel.UseDefaultLookAndFeel = true;
            this.Name = "FoldablePanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.FoldablePanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.captionCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bodyPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMaximize.Properties)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
