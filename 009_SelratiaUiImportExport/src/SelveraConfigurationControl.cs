/*
 * Gathers the Selvera export settings in one DevExpress user control. A caller fills the can,
 * product and collection lists, the user ticks options and picks files, and the caller then reads
 * the choices back through the getter methods and the dictionaries of the nested controls. The can
 * selection, product overwrite and collection overwrite controls are stacked one under another.
 * When one of them grows or shrinks, or an overwrite group is shown or hidden, every group below
 * it moves by the same offset and this control's own height follows.
 */
namespace Selratia.Ui.ImportExport
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Selratia.Domain.DbEntities.TintingAggregate;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    /// <summary>
    /// The Selvera export settings: which Access files are written (recipe database .mdbunv,
    /// colorant database .mdbfdt), whether an existing file is appended to, the source files and
    /// the palette file, the cans, and the product and collection names to overwrite.
    /// </summary>
    public class SelveraConfigurationControl : XtraUserControl
    {
        /// <summary>
        /// InitializeComponent never assigns this, so Dispose has nothing extra to release from it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CheckEdit checkEditToRecipeDb;
        private CheckEdit checkEditAppendToExistingRecipeFile;
        private ButtonEdit buttonEditRecipeSourceFile;
        private CheckEdit checkEditToColorantDb;
        private CheckEdit checkEditAppendToExistingColorantFile;
        private ButtonEdit buttonEditColorantSourceFile;
        private LabelControl labelControlPaletteFile;
        private ButtonEdit buttonEditPaletteFile;
        private CanSelectionControl canSelectionControl;
        private CheckEdit checkEditOverwriteProducts;
        /// <summary>
        /// The same control type serves products and collections; the constructor relabels the
        /// second one for collections.
        /// </summary>
        private OverwriteProductsControl overwriteProductsControl;
        private CheckEdit checkEditOverwriteCollections;
        private OverwriteProductsControl overwriteCollectionsControl;

        /// <summary>
        /// These keep the last values passed to the list setters, but the list getters read from
        /// the nested controls instead.
        /// </summary>
        private List<CanData> canList;
        private List<string> productList;
        private List<string> collectionList;

        public SelveraConfigurationControl()
        {
            // Runs first so the nested controls exist before the handlers and settings below are
            // applied. Values set afterwards override the designer's, so MaxAmountOfCans changes
            // from -1 to 10000.
            this.InitializeComponent();

            // The can list sits above both overwrite groups, so its size changes move both of
            // them.
            this.canSelectionControl.ControlSizeChanged += this.OnCanControlSizeChanged;
            this.canSelectionControl.DefaultCanVisible = true;
            this.canSelectionControl.MaxAmountOfCans = 10000;

            this.overwriteProductsControl.ControlSizeChanged += this.OnProductControlSizeChanged;
            // Each overwrite group stays hidden until its check box is ticked.
            this.overwriteProductsControl.Visible = false;

            this.overwriteCollectionsControl.ControlSizeChanged += this.OnCollectionControlSizeChanged;
            this.overwriteCollectionsControl.Visible = false;
            this.overwriteCollectionsControl.SetGroupControlTitle(TextRes.OverWriteCollections);
            this.overwriteCollectionsControl.SetProductLabelText($"{TextRes.Collection}:");

            // The product group starts hidden, so the collection group is pulled up by the product
            // control's effective height to close the gap. For a height of 120, the collection
            // check box and its control each move 120 up; ticking the product box later pushes
            // them back down by 120.
            this.UpdateLocationOfCollectionGroupControls(0, this.overwriteProductsControl.GetEffectiveHeight() * -1);

            // Both databases are selected for export by default; the append boxes keep the
            // designer's unticked state.
            this.checkEditToRecipeDb.Checked = true;
            this.checkEditToColorantDb.Checked = true;
        }

        /// <summary>
        /// With the status permission the cans come from the folder structure, so every can of
        /// the list is taken as it is set.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasBelvatiaPermission
        {
            // Passes straight through to the can selection control, which owns the flag; nothing
            // is stored here.
            get { return this.canSelectionControl.AddAllCansAutomatically; }
            set { this.canSelectionControl.AddAllCansAutomatically = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CanData> CanList
        {
            // Reads back the can control's list rather than the stored field. A null or empty
            // value given to the setter leaves the previous cans in place, and the getter still
            // returns them.
            get { return canSelectionControl.CanList; }
            set
            {
                canList = value;
                if ((canList != null) && (canList.Count > 0))
                {
                    canSelectionControl.CanList = canList;
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ProductList
        {
            get { return overwriteProductsControl.ProductList; }
            set
            {
                productList = value;
                // Null or empty input becomes a fresh empty list, so the nested control never
                // receives null.
                overwriteProductsControl.ProductList = (productList != null) && (productList.Count > 0) ? productList : new List<string>();
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> CollectionList
        {
            get { return overwriteCollectionsControl.ProductList; }
            set
            {
                collectionList = value;
                // Applies the same rule as ProductList, to the collection control.
                overwriteCollectionsControl.ProductList = (collectionList != null) && (collectionList.Count > 0) ? collectionList : new List<string>();
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<CanData, bool> CanDictionary
        {
            // Delegates to the can control's own property; this control keeps no dictionary of its
            // own.
            get { return canSelectionControl.CanDictionary; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> ProductDictionary
        {
            // Delegates to the product overwrite control, as CollectionDictionary does to the
            // collection control.
            get { return overwriteProductsControl.ProductDictionary; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> CollectionDictionary
        {
            get { return overwriteCollectionsControl.ProductDictionary; }
        }

        public bool CheckEditToRecipeDb()
        {
            // Returns false when the editor field is null as well as when the box is unticked; all
            // four check getters share this guard.
            return (checkEditToRecipeDb != null) && checkEditToRecipeDb.Checked;
        }

        public bool CheckEditToColorantDb()
        {
            return (checkEditToColorantDb != null) && checkEditToColorantDb.Checked;
        }

        public bool CheckEditAppendToExistingRecipeFile()
        {
            return (checkEditAppendToExistingRecipeFile != null) && checkEditAppendToExistingRecipeFile.Checked;
        }

        public bool CheckEditAppendToExistingColorantFile()
        {
            return (checkEditAppendToExistingColorantFile != null) && checkEditAppendToExistingColorantFile.Checked;
        }

        /// <summary>The recipe database chosen beforehand; empty when the form is to ask.</summary>
        public string ButtonEditRecipeSourceFile()
        {
            // Returns the editor's raw text, whether the user typed it or the file dialog set it;
            // the path is not checked for existence.
            return buttonEditRecipeSourceFile.Text;
        }

        /// <summary>The colorant database chosen beforehand; empty when the form is to ask.</summary>
        public string ButtonEditColorantSourceFile()
        {
            return buttonEditColorantSourceFile.Text;
        }

        public string PaletteFile()
        {
            return buttonEditPaletteFile.Text;
        }

        public bool HasOverwrittenProducts()
        {
            // Reports only the check box; the names to use come from ProductDictionary.
            return checkEditOverwriteProducts.Checked;
        }

        public bool HasOverwrittenCollections()
        {
            return checkEditOverwriteCollections.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Positions, sizes and captions come from the resource file through ApplyResources, so
        /// every offset applied in code is relative to those stored positions. BeginInit/EndInit
        /// and SuspendLayout/ResumeLayout bracket the setup, so property changes don't trigger
        /// layout part-way through.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelveraConfigurationControl));
            this.checkEditToRecipeDb = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditAppendToExistingRecipeFile = new DevExpress.XtraEditors.CheckEdit();
            this.buttonEditRecipeSourceFile = new DevExpress.XtraEditors.ButtonEdit();
            this.checkEditToColorantDb = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditAppendToExistingColorantFile = new DevExpress.XtraEditors.CheckEdit();
            this.buttonEditColorantSourceFile = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControlPaletteFile = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditPaletteFile = new DevExpress.XtraEditors.ButtonEdit();
            this.canSelectionControl = new Selratia.Ui.ImportExport.CanSelectionControl();
            this.checkEditOverwriteProducts = new DevExpress.XtraEditors.CheckEdit();
            this.overwriteProductsControl = new Selratia.Ui.ImportExport.OverwriteProductsControl();
            this.checkEditOverwriteCollections = new DevExpress.XtraEditors.CheckEdit();
            this.overwriteCollectionsControl = new Selratia.Ui.ImportExport.OverwriteProductsControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditToRecipeDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAppendToExistingRecipeFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipeSourceFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditToColorantDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAppendToExistingColorantFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditColorantSourceFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditPaletteFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteProducts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteCollections.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditToRecipeDb
            // 
            resources.ApplyResources(this.checkEditToRecipeDb, "checkEditToRecipeDb");
            this.checkEditToRecipeDb.Name = "checkEditToRecipeDb";
            this.checkEditToRecipeDb.Properties.Caption = resources.GetString("checkEditToRecipeDb.Properties.Caption");
            // 
            // checkEditAppendToExistingRecipeFile
            // 
            resources.ApplyResources(this.checkEditAppendToExistingRecipeFile, "checkEditAppendToExistingRecipeFile");
            this.checkEditAppendToExistingRecipeFile.Name = "checkEditAppendToExistingRecipeFile";
            this.checkEditAppendToExistingRecipeFile.Properties.Caption = resources.GetString("checkEditAppendToExistingRecipeFile.Properties.Caption");
            // 
            // buttonEditRecipeSourceFile
            // 
            resources.ApplyResources(this.buttonEditRecipeSourceFile, "buttonEditRecipeSourceFile");
            this.buttonEditRecipeSourceFile.Name = "buttonEditRecipeSourceFile";
            this.buttonEditRecipeSourceFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("buttonEditRecipeSourceFile.Properties.Buttons")) });
            this.buttonEditRecipeSourceFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditRecipeSourceFile_ButtonClick);
            // 
            // checkEditToColorantDb
            // 
            resources.ApplyResources(this.checkEditToColorantDb, "checkEditToColorantDb");
            this.checkEditToColorantDb.Name = "checkEditToColorantDb";
            this.checkEditToColorantDb.Properties.Caption = resources.GetString("checkEditToColorantDb.Properties.Caption");
            // 
            // checkEditAppendToExistingColorantFile
            // 
            resources.ApplyResources(this.checkEditAppendToExistingColorantFile, "checkEditAppendToExistingColorantFile");
            this.checkEditAppendToExistingColorantFile.Name = "checkEditAppendToExistingColorantFile";
            this.checkEditAppendToExistingColorantFile.Properties.Caption = resources.GetString("checkEditAppendToExistingColorantFile.Properties.Caption");
            // 
            // buttonEditColorantSourceFile
            // 
            resources.ApplyResources(this.buttonEditColorantSourceFile, "buttonEditColorantSourceFile");
            this.buttonEditColorantSourceFile.Name = "buttonEditColorantSourceFile";
            this.buttonEditColorantSourceFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("buttonEditColorantSourceFile.Properties.Buttons")) });
            this.buttonEditColorantSourceFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditColorantSourceFile_ButtonClick);
            // 
            // labelControlPaletteFile
            // 
            resources.ApplyResources(this.labelControlPaletteFile, "labelControlPaletteFile");
            this.labelControlPaletteFile.Name = "labelControlPaletteFile";
            // 
            // buttonEditPaletteFile
            // 
            resources.ApplyResources(this.buttonEditPaletteFile, "buttonEditPaletteFile");
            this.buttonEditPaletteFile.Name = "buttonEditPaletteFile";
            this.buttonEditPaletteFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("buttonEditPaletteFile.Properties.Buttons")) });
            this.buttonEditPaletteFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditPaletteFile_ButtonClick);
            // 
            // canSelectionControl
            // 
            this.canSelectionControl.AddAllCansAutomatically = false;
            resources.ApplyResources(this.canSelectionControl, "canSelectionControl");
            this.canSelectionControl.DefaultCanVisible = true;
            this.canSelectionControl.FixedAmountOfCans = -1;
            this.canSelectionControl.MaxAmountOfCans = -1;
            this.canSelectionControl.Name = "canSelectionControl";
            // 
            // checkEditOverwriteProducts
            // 
            resources.ApplyResources(this.checkEditOverwriteProducts, "checkEditOverwriteProducts");
            this.checkEditOverwriteProducts.Name = "checkEditOverwriteProducts";
            this.checkEditOverwriteProducts.Properties.Caption = resources.GetString("checkEditOverwriteProducts.Properties.Caption");
            this.checkEditOverwriteProducts.CheckedChanged += new System.EventHandler(this.checkEditOverwriteProducts_CheckedChanged);
            // 
            // overwriteProductsControl
            // 
            resources.ApplyResources(this.overwriteProductsControl, "overwriteProductsControl");
            this.overwriteProductsControl.Name = "overwriteProductsControl";
            // 
            // checkEditOverwriteCollections
            // 
            resources.ApplyResources(this.checkEditOverwriteCollections, "checkEditOverwriteCollections");
            this.checkEditOverwriteCollections.Name = "checkEditOverwriteCollections";
            this.checkEditOverwriteCollections.Properties.Caption = resources.GetString("checkEditOverwriteCollections.Properties.Caption");
            this.checkEditOverwriteCollections.CheckedChanged += new System.EventHandler(this.checkEditOverwriteCollections_CheckedChanged);
            // 
            // overwriteCollectionsControl
            // 
            resources.ApplyResources(this.overwriteCollectionsControl, "overwriteCollectionsControl");
            this.overwriteCollectionsControl.Name = "overwriteCollectionsControl";
            // 
            // SelveraConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.overwriteCollectionsControl);
            this.Controls.Add(this.checkEditOverwriteCollections);
            this.Controls.Add(this.overwriteProductsControl);
            this.Controls.Add(this.checkEditOverwriteProducts);
            this.Controls.Add(this.canSelectionControl);
            this.Controls.Add(this.buttonEditPaletteFile);
            this.Controls.Add(this.labelControlPaletteFile);
            this.Controls.Add(this.buttonEditColorantSourceFile);
            this.Controls.Add(this.checkEditAppendToExistingColorantFile);
            this.Controls.Add(this.checkEditToColorantDb);
            this.Controls.Add(this.buttonEditRecipeSourceFile);
            this.Controls.Add(this.checkEditAppendToExistingRecipeFile);
            this.Controls.Add(this.checkEditToRecipeDb);
            this.Name = "SelveraConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(this.checkEditToRecipeDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAppendToExistingRecipeFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditRecipeSourceFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditToColorantDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAppendToExistingColorantFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditColorantSourceFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditPaletteFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteProducts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteCollections.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Shared by the three browse buttons. It writes the chosen path into the editor only when
        /// the dialog returns OK, so cancelling keeps the old text. RestoreDirectory puts the
        /// process's current directory back after the dialog closes.
        /// </summary>
        private static void ChooseFile(ButtonEdit edit, string filter)
        {
            using (var openFileDialog = new OpenFileDialog { Filter = filter, FilterIndex = 1, RestoreDirectory = true })
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    edit.Text = openFileDialog.FileName;
                }
            }
        }

        private void buttonEditRecipeSourceFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ChooseFile(this.buttonEditRecipeSourceFile, TextRes.Mdbunv);
        }

        private void buttonEditColorantSourceFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ChooseFile(this.buttonEditColorantSourceFile, TextRes.Mdbfdt);
        }

        private void buttonEditPaletteFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // An empty filter string gives the dialog no file-type filter.
            ChooseFile(this.buttonEditPaletteFile, string.Empty);
        }

        /// <summary>
        /// The can control reports how much it grew, and both overwrite groups below it move by
        /// that amount. If the cans area gains 30 pixels in height, the product and collection
        /// groups each move 30 down and Height rises by 30.
        /// </summary>
        private void OnCanControlSizeChanged(Object sender, ControlSizeEventArgs e)
        {
            this.UpdateLocationOfProductGroupControls(e.OffsetX, e.OffsetY);
            this.UpdateLocationOfCollectionGroupControls(e.OffsetX, e.OffsetY);

            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        /// <summary>
        /// The product control is resized itself, and only the collection group below it is
        /// shifted.
        /// </summary>
        private void OnProductControlSizeChanged(Object sender, ControlSizeEventArgs e)
        {
            this.overwriteProductsControl.Height += e.OffsetY;
            this.overwriteProductsControl.Width += e.OffsetX;
            this.UpdateLocationOfCollectionGroupControls(e.OffsetX, e.OffsetY);

            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        /// <summary>
        /// Nothing sits below the collection group, so only that group and this control are
        /// resized.
        /// </summary>
        private void OnCollectionControlSizeChanged(Object sender, ControlSizeEventArgs e)
        {
            this.overwriteCollectionsControl.Height += e.OffsetY;
            this.overwriteCollectionsControl.Width += e.OffsetX;

            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        /// <summary>
        /// Moves the check box and its control together so they stay aligned; either offset may be
        /// negative.
        /// </summary>
        private void UpdateLocationOfProductGroupControls(Int32 xOffset, Int32 yOffset)
        {
            this.checkEditOverwriteProducts.Location = new Point(this.checkEditOverwriteProducts.Location.X + xOffset, this.checkEditOverwriteProducts.Location.Y + yOffset);
            this.overwriteProductsControl.Location = new Point(this.overwriteProductsControl.Location.X + xOffset, this.overwriteProductsControl.Location.Y + yOffset);
        }

        private void UpdateLocationOfCollectionGroupControls(Int32 xOffset, Int32 yOffset)
        {
            this.checkEditOverwriteCollections.Location = new Point(this.checkEditOverwriteCollections.Location.X + xOffset, this.checkEditOverwriteCollections.Location.Y + yOffset);
            this.overwriteCollectionsControl.Location = new Point(this.overwriteCollectionsControl.Location.X + xOffset, this.overwriteCollectionsControl.Location.Y + yOffset);
        }

        /// <summary>
        /// Shows or hides the product group and shifts the collection group down or up by the
        /// product control's effective height, changing Height by the same amount. This mirrors the
        /// upward shift made in the constructor, so ticking and then unticking returns everything
        /// to where it was.
        /// </summary>
        private void checkEditOverwriteProducts_CheckedChanged(Object sender, EventArgs e)
        {
            var height = this.overwriteProductsControl.GetEffectiveHeight();
            this.UpdateLocationOfCollectionGroupControls(0, this.checkEditOverwriteProducts.Checked ? height : -height);
            this.overwriteProductsControl.Visible = this.checkEditOverwriteProducts.Checked;
            this.Height += this.checkEditOverwriteProducts.Checked ? height : -height;
        }

        /// <summary>
        /// This is the last group, so no other control moves; only its visibility and this
        /// control's Height change.
        /// </summary>
        private void checkEditOverwriteCollections_CheckedChanged(Object sender, EventArgs e)
        {
            var height = this.overwriteCollectionsControl.GetEffectiveHeight();
            this.overwriteCollectionsControl.Visible = this.checkEditOverwriteCollections.Checked;
            this.Height += this.checkEditOverwriteCollections.Checked ? height : -height;
        }
    }
}
