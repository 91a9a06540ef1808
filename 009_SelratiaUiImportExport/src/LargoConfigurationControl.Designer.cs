namespace Selratia.Ui.ImportExport
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Selratia.Biz.Interfaces;
    using Selratia.Domain.DbEntities.TintingAggregate;
    using DevExpress.XtraEditors;

    public class LargoConfigurationControl : XtraUserControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CheckEdit checkEditExportRecipes;
        private CheckEdit checkEditExportCatalogs;
        private CheckEdit checkEditExportProducts;
        private CheckEdit checkEditOverwriteCollections;
        private CheckEdit checkEditOverwriteProducts;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CanData> CanList
        {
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
            get
            {
                return overwriteProductsControl.ProductList;
            }

            set
            {
                productList = value;
                if ((productList != null) && (productList.Count > 0))
                {
                    overwriteProductsControl.ProductList = productList;
                }
                else
                {
                    overwriteProductsControl.ProductList = new List<string>();
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> CollectionList
        {
            get
            {
                return overwriteCollectionsControl.ProductList;
            }

            set
            {
                collectionList = value;
                if ((collectionList != null) && (collectionList.Count > 0))
                {
                    overwriteCollectionsControl.ProductList = collectionList;
                }
                else
                {
                    overwriteCollectionsControl.ProductList = new List<string>();
                }
            }
        }

        public bool CheckEditExportRecipes()
        {
            return (checkEditExportRecipes != null) && checkEditExportRecipes.Checked;
        }

        public bool CheckEditExportCatalogs()
        {
            return (checkEditExportCatalogs != null) && checkEditExportCatalogs.Checked;
        }

        public bool CheckEditExportProducts()
        {
            return (checkEditExportProducts != null) && checkEditExportProducts.Checked;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<CanData, bool> CanDictionary
        {
            get { return canSelectionControl.CanDictionary; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> ProductNameDictionary
        {
            get { return overwriteProductsControl.ProductNameDictionary; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, int> ProductIdDictionary
        {
            get { return overwriteProductsControl.ProductIdDictionary; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> CollectionDictionary
        {
            get { return overwriteCollectionsControl.ProductDictionary; }
        }

        public bool HasOverwrittenProducts()
        {
            return checkEditOverwriteProducts.Checked;
        }

        public bool HasOverwrittenCollections()
        {
            return checkEditOverwriteCollections.Checked;
        }

        private List<CanData> canList;
        private List<string> productList;
        private List<string> collectionList;
        private CanSelectionControl canSelectionControl;
        private OverwriteProductsControl overwriteCollectionsControl;
        private OverwriteProductsAdvancedControl overwriteProductsControl;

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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LargoConfigurationControl));
            this.checkEditExportRecipes = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditExportCatalogs = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditExportProducts = new DevExpress.XtraEditors.CheckEdit();
            this.canSelectionControl = new Selratia.Ui.ImportExport.CanSelectionControl();
            this.overwriteCollectionsControl = new Selratia.Ui.ImportExport.OverwriteProductsControl();
            this.checkEditOverwriteCollections = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditOverwriteProducts = new DevExpress.XtraEditors.CheckEdit();
            this.overwriteProductsControl = new Selratia.Ui.ImportExport.OverwriteProductsAdvancedControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportRecipes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportCatalogs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportProducts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteCollections.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteProducts.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditExportRecipes
            // 
            resources.ApplyResources(this.checkEditExportRecipes, "checkEditExportRecipes");
            this.checkEditExportRecipes.Name = "checkEditExportRecipes";
            this.checkEditExportRecipes.Properties.Caption = resources.GetString("checkEditExportRecipes.Properties.Caption");
            // 
            // checkEditExportCatalogs
            // 
            resources.ApplyResources(this.checkEditExportCatalogs, "checkEditExportCatalogs");
            this.checkEditExportCatalogs.Name = "checkEditExportCatalogs";
            this.checkEditExportCatalogs.Properties.Caption = resources.GetString("checkEditExportCatalogs.Properties.Caption");
            // 
            // checkEditExportProducts
            // 
            resources.ApplyResources(this.checkEditExportProducts, "checkEditExportProducts");
            this.checkEditExportProducts.Name = "checkEditExportProducts";
            this.checkEditExportProducts.Properties.Caption = resources.GetString("checkEditExportProducts.Properties.Caption");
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
            // overwriteCollectionsControl
            // 
            resources.ApplyResources(this.overwriteCollectionsControl, "overwriteCollectionsControl");
            this.overwriteCollectionsControl.Name = "overwriteCollectionsControl";
            // 
            // checkEditOverwriteCollections
            // 
            resources.ApplyResources(this.checkEditOverwriteCollections, "checkEditOverwriteCollections");
            this.checkEditOverwriteCollections.Name = "checkEditOverwriteCollections";
            this.checkEditOverwriteCollections.Properties.Caption = resources.GetString("checkEditOverwriteCollections.Properties.Caption");
            this.checkEditOverwriteCollections.CheckedChanged += new System.EventHandler(this.checkEditOverwriteCollections_CheckedChanged);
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
            // LargoConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.overwriteCollectionsControl);
            this.Controls.Add(this.checkEditOverwriteCollections);
            this.Controls.Add(this.checkEditOverwriteProducts);
            this.Controls.Add(this.overwriteProductsControl);
            this.Controls.Add(this.canSelectionControl);
            this.Controls.Add(this.checkEditExportProducts);
            this.Controls.Add(this.checkEditExportCatalogs);
            this.Controls.Add(this.checkEditExportRecipes);
            this.Name = "LargoConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportRecipes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportCatalogs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExportProducts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteCollections.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteProducts.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion



        /// <summary>
        /// Constructor
        /// </summary>
        public LargoConfigurationControl()
        {
            this.InitializeComponent();

            this.canSelectionControl.ControlSizeChanged += this.OnCanControlSizeChanged;
            this.canSelectionControl.DefaultCanVisible = true;
            this.canSelectionControl.MaxAmountOfCans = 10000;

            this.overwriteProductsControl.ControlSizeChanged += this.OnProductControlSizeChanged;
            this.overwriteProductsControl.Visible = false;

            this.overwriteCollectionsControl.ControlSizeChanged += this.OnCollectionControlSizeChanged;
            this.overwriteCollectionsControl.Visible = false;
            this.overwriteCollectionsControl.SetGroupControlTitle(TextRes.OverWriteCollections);
            this.overwriteCollectionsControl.SetProductLabelText($"{TextRes.Collection}:");

            this.UpdateLocationOfCollectionGroupControls(0, this.overwriteProductsControl.GetEffectiveHeight() * -1);

            this.checkEditExportRecipes.Checked = true;
            this.checkEditExportCatalogs.Checked = true;
            this.checkEditExportProducts.Checked = true;
        }

        private void OnCanControlSizeChanged(Object sender, ControlSizeEventArgs e)
        {
            this.UpdateLocationOfProductGroupControls(e.OffsetX, e.OffsetY);
            this.UpdateLocationOfCollectionGroupControls(e.OffsetX, e.OffsetY);

            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        private void OnProductControlSizeChanged(Object sender, ControlSizeEventArgs e)
        {
            this.UpdateSizeOfProductGroupControls(e.OffsetX, e.OffsetY);
            this.UpdateLocationOfCollectionGroupControls(e.OffsetX, e.OffsetY);

            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        private void OnCollectionControlSizeChanged(Object sender, ControlSizeEventArgs e)
        {
            this.UpdateSizeOfCollectionGroupControls(e.OffsetX, e.OffsetY);

            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        private void UpdateSizeOfProductGroupControls(Int32 xOffset, Int32 yOffset)
        {
            this.overwriteProductsControl.Height += yOffset;
            this.overwriteProductsControl.Width += xOffset;
        }

        private void UpdateLocationOfProductGroupControls(Int32 xOffset, Int32 yOffset)
        {
            this.checkEditOverwriteProducts.Location = new Point(this.checkEditOverwriteProducts.Location.X + xOffset, this.checkEditOverwriteProducts.Location.Y + yOffset);
            this.overwriteProductsControl.Location = new Point(this.overwriteProductsControl.Location.X + xOffset, this.overwriteProductsControl.Location.Y + yOffset);
        }

        private void UpdateSizeOfCollectionGroupControls(Int32 xOffset, Int32 yOffset)
        {
            this.overwriteCollectionsControl.Height += yOffset;
            this.overwriteCollectionsControl.Width += xOffset;
        }

        private void UpdateLocationOfCollectionGroupControls(Int32 xOffset, Int32 yOffset)
        {
            this.checkEditOverwriteCollections.Location = new Point(this.checkEditOverwriteCollections.Location.X + xOffset, this.checkEditOverwriteCollections.Location.Y + yOffset);
            this.overwriteCollectionsControl.Location = new Point(this.overwriteCollectionsControl.Location.X + xOffset, this.overwriteCollectionsControl.Location.Y + yOffset);
        }

        private void checkEditOverwriteProducts_CheckedChanged(Object sender, EventArgs e)
        {
            if (this.checkEditOverwriteProducts.Checked)
            {
                this.UpdateLocationOfCollectionGroupControls(0, this.overwriteProductsControl.GetEffectiveHeight());
                this.overwriteProductsControl.Visible = true;

                this.Height += this.overwriteProductsControl.GetEffectiveHeight();
            }
            else
            {
                this.UpdateLocationOfCollectionGroupControls(0, this.overwriteProductsControl.GetEffectiveHeight() * -1);

                this.overwriteProductsControl.Visible = false;

                this.Height -= this.overwriteProductsControl.GetEffectiveHeight();
            }
        }

        private void checkEditOverwriteCollections_CheckedChanged(Object sender, EventArgs e)
        {
            if (this.checkEditOverwriteCollections.Checked)
            {
                this.overwriteCollectionsControl.Visible = true;

                this.Height += this.overwriteCollectionsControl.GetEffectiveHeight();
            }
            else
            {
                this.overwriteCollectionsControl.Visible = false;

                this.Height -= this.overwriteCollectionsControl.GetEffectiveHeight();
            }
        }
    }
}
