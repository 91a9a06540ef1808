/*
 * Builds a DevExpress user control that collects configuration settings: a unit and a fraction
 * typed as decimals, a can selection, and optional product and sub-product overwrite lists. Its
 * list properties pass values through to three child controls, and the selections are read back
 * from those same children. Each child raises ControlSizeChanged, and the handlers shift the
 * controls positioned after it and grow or shrink this control by the same offset. Two checkboxes
 * show or hide the overwrite lists, moving the sub-product group and changing Height to match.
 */
using Selratia.Domain.DbEntities.TintingAggregate;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Globalization;

namespace Selratia.Ui.ImportExport
{
    public class BelvitoShopConfigurationControl : XtraUserControl
    {
        /// <summary>
        /// These fields hold the last value given to the setters; the getters read from the child
        /// controls instead.
        /// </summary>
        List<CanData> canList;
        List<string> productList;
        List<string> subProductList;

        private IContainer components;
        private LabelControl labelControlUnit;
        private TextEdit textEditUnit;
        private LabelControl labelControlFraction;
        private TextEdit textEditFraction;
        private OverwriteProductsControl overwriteProductsControl;
        private CheckEdit checkEditOverwriteProducts;
        private CheckEdit checkEditOverwriteSubProducts;
        private OverwriteProductsControl overwriteSubProductsControl;
        private CanSelectionControl canSelectionControl;

        /// <summary>
        /// Hidden from the designer so it never serializes these runtime lists into
        /// InitializeComponent.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CanData> CanList
        {
            get
            {
                return canSelectionControl.CanList;
            }
            // A null or empty list is ignored, so the can control keeps whatever list it already
            // had.
            set
            {
                canList = value;
                if (canList != null && canList.Count > 0)
                    canSelectionControl.CanList = canList;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ProductList
        {
            get
            {
                return overwriteProductsControl.ProductList;
            }

            // Unlike CanList, null or empty input clears the product control by giving it a new
            // empty list.
            set
            {
                productList = value;
                if (productList != null && productList.Count > 0)
                    overwriteProductsControl.ProductList = productList;
                else
                    overwriteProductsControl.ProductList = new List<string>();
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> SubProductList
        {
            get
            {
                return overwriteSubProductsControl.ProductList;
            }
            set
            {
                subProductList = value;
                if (subProductList != null && subProductList.Count > 0)
                    overwriteSubProductsControl.ProductList = subProductList;
                else
                    overwriteSubProductsControl.ProductList = new List<string>();
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<CanData, bool> CanDictionary
        {
            get
            {
                return canSelectionControl.CanDictionary;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> ProductDictionary
        {
            get
            {
                return overwriteProductsControl.ProductDictionary;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> SubProductDictionary
        {
            get
            {
                return overwriteSubProductsControl.ProductDictionary;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasOverwrittenProducts()
        {
            return checkEditOverwriteProducts.Checked;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasOverwrittenSubProducts()
        {
            return checkEditOverwriteSubProducts.Checked;
        }

        /// <summary>
        /// The settings below must come after InitializeComponent, because they override designer
        /// values such as DefaultCanVisible = true and FixedAmountOfCans = -1.
        /// </summary>
        public BelvitoShopConfigurationControl()
        {
            InitializeComponent();

            canSelectionControl.ControlSizeChanged += new ControlSizeEventHandler(OnCanControlSizeChanged);

            overwriteProductsControl.ControlSizeChanged += new ControlSizeEventHandler(OnProductControlSizeChanged);
            overwriteProductsControl.Visible = false;

            overwriteSubProductsControl.ControlSizeChanged += new ControlSizeEventHandler(OnSubProductControlSizeChanged);
            overwriteSubProductsControl.Visible = false;
            overwriteSubProductsControl.SetGroupControlTitle(TextRes.OverWriteSubProducts);
            overwriteSubProductsControl.SetProductLabelText(string.Format("{0}:", TextRes.SubProduct));

            // The product list starts hidden, so the sub-product checkbox and list are pulled up
            // by its effective height to close the gap; CheckEditOverwriteProductsCheckedChanged
            // pushes them back down.
            UpdateLocationOfSubProductGroupControls(0, overwriteProductsControl.GetEffectiveHeight() * -1);

            // Defaults: a fraction of 96 and a unit of 29.5735296; the unit is written with the
            // current culture so GetUnit reads it back with the same decimal separator.
            textEditFraction.Text = 96d.ToString(CultureInfo.InvariantCulture);
            textEditUnit.Text = 29.5735296.ToString(CultureInfo.CurrentCulture);
            canSelectionControl.DefaultCanVisible = false;
            canSelectionControl.FixedAmountOfCans = 1;
        }

        /// <summary>
        /// When the can control changes size, both overwrite groups move by the same offset and
        /// this control grows with it. For example, a 30-pixel taller can list moves the checkboxes
        /// and lists down 30 and adds 30 to Height.
        /// </summary>
        private void OnCanControlSizeChanged(object sender, ControlSizeEventArgs e)
        {
            UpdateLocationOfProductGroupControls(e.OffsetX, e.OffsetY);
            UpdateLocationOfSubProductGroupControls(e.OffsetX, e.OffsetY);

            Height += e.OffsetY;
            Width += e.OffsetX;
        }

        /// <summary>
        /// The product list itself is resized, and only the sub-product group after it is moved.
        /// </summary>
        private void OnProductControlSizeChanged(object sender, ControlSizeEventArgs e)
        {
            UpdateSizeOfProductGroupControls(e.OffsetX, e.OffsetY);
            UpdateLocationOfSubProductGroupControls(e.OffsetX, e.OffsetY);

            Height += e.OffsetY;
            Width += e.OffsetX;
        }

        /// <summary>
        /// Only the sub-product list is resized, because no control here is moved in response to
        /// it.
        /// </summary>
        private void OnSubProductControlSizeChanged(object sender, ControlSizeEventArgs e)
        {
            UpdateSizeOfSubProductGroupControls(e.OffsetX, e.OffsetY);

            Height += e.OffsetY;
            Width += e.OffsetX;
        }

        private void UpdateSizeOfProductGroupControls(int xOffset, int yOffset)
        {
            overwriteProductsControl.Height = overwriteProductsControl.Height + yOffset;

            overwriteProductsControl.Width = overwriteProductsControl.Width + xOffset;
        }

        private void UpdateLocationOfProductGroupControls(int xOffset, int yOffset)
        {
            checkEditOverwriteProducts.Location = new System.Drawing.Point(checkEditOverwriteProducts.Location.X + xOffset, checkEditOverwriteProducts.Location.Y + yOffset);
            overwriteProductsControl.Location = new System.Drawing.Point(overwriteProductsControl.Location.X + xOffset, overwriteProductsControl.Location.Y + yOffset);
        }

        private void UpdateSizeOfSubProductGroupControls(int xOffset, int yOffset)
        {
            overwriteSubProductsControl.Height = overwriteSubProductsControl.Height + yOffset;

            overwriteSubProductsControl.Width = overwriteSubProductsControl.Width + xOffset;
        }

        private void UpdateLocationOfSubProductGroupControls(int xOffset, int yOffset)
        {
            checkEditOverwriteSubProducts.Location = new System.Drawing.Point(checkEditOverwriteSubProducts.Location.X + xOffset, checkEditOverwriteSubProducts.Location.Y + yOffset);
            overwriteSubProductsControl.Location = new System.Drawing.Point(overwriteSubProductsControl.Location.X + xOffset, overwriteSubProductsControl.Location.Y + yOffset);
        }

        public decimal GetUnit()
        {
            // On unparsable text TryParse leaves value at 0, so callers get 0 instead of an
            // exception. Parsing uses the current culture, the same one the unit default is
            // written with.
            decimal.TryParse(textEditUnit.Text, out decimal value);

            return value;
        }

        /// <summary>
        /// Parses with the current culture and returns 0 on unparsable or empty text. The default
        /// 96 has no decimal separator, so writing it with the invariant culture still reads back
        /// correctly.
        /// </summary>
        public decimal GetFraction()
        {
            decimal.TryParse(textEditFraction.Text, out decimal value);

            return value;
        }

        /// <summary>
        /// Fires whenever the Checked state changes. The else branch reverses the shift and the
        /// Height change exactly, so toggling the box repeatedly returns the layout to its starting
        /// position.
        /// </summary>
        private void CheckEditOverwriteProductsCheckedChanged(object sender, EventArgs e)
        {
            if (checkEditOverwriteProducts.Checked)
            {
                UpdateLocationOfSubProductGroupControls(0, overwriteProductsControl.GetEffectiveHeight());
                overwriteProductsControl.Visible = true;
                Height += overwriteSubProductsControl.GetEffectiveHeight();
            }
            else
            {
                UpdateLocationOfSubProductGroupControls(0, overwriteProductsControl.GetEffectiveHeight() * -1);
                overwriteProductsControl.Visible = false;
                Height -= overwriteSubProductsControl.GetEffectiveHeight();
            }
        }

        /// <summary>
        /// Nothing follows the sub-product list, so only its visibility and this control's Height
        /// change.
        /// </summary>
        private void CheckEditOverwriteSubProductsCheckedChanged(object sender, EventArgs e)
        {
            if (checkEditOverwriteSubProducts.Checked)
            {
                overwriteSubProductsControl.Visible = true;
                Height += overwriteSubProductsControl.GetEffectiveHeight();
            }
            else
            {
                overwriteSubProductsControl.Visible = false;
                Height -= overwriteSubProductsControl.GetEffectiveHeight();
            }
        }

        /// <summary>
        /// Control's own Dispose also releases the child controls added to Controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, locations and captions come from the resource file. Each BeginInit is paired with
        /// an EndInit, and layout stays suspended until all controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BelvitoShopConfigurationControl));
            labelControlUnit = new LabelControl();
            textEditUnit = new TextEdit();
            labelControlFraction = new LabelControl();
            textEditFraction = new TextEdit();
            overwriteProductsControl = new OverwriteProductsControl();
            checkEditOverwriteProducts = new CheckEdit();
            checkEditOverwriteSubProducts = new CheckEdit();
            overwriteSubProductsControl = new OverwriteProductsControl();
            canSelectionControl = new CanSelectionControl();
            ((ISupportInitialize)textEditUnit.Properties).BeginInit();
            ((ISupportInitialize)textEditFraction.Properties).BeginInit();
            ((ISupportInitialize)checkEditOverwriteProducts.Properties).BeginInit();
            ((ISupportInitialize)checkEditOverwriteSubProducts.Properties).BeginInit();
            SuspendLayout();
            // 
            // labelControlUnit
            // 
            resources.ApplyResources(labelControlUnit, "labelControlUnit");
            labelControlUnit.Name = "labelControlUnit";
            // 
            // textEditUnit
            // 
            resources.ApplyResources(textEditUnit, "textEditUnit");
            textEditUnit.Name = "textEditUnit";
            textEditUnit.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("textEditUnit.Properties.Mask.MaskType");
            // 
            // labelControlFraction
            // 
            resources.ApplyResources(labelControlFraction, "labelControlFraction");
            labelControlFraction.Name = "labelControlFraction";
            // 
            // textEditFraction
            // 
            resources.ApplyResources(textEditFraction, "textEditFraction");
            textEditFraction.Name = "textEditFraction";
            textEditFraction.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("textEditFraction.Properties.Mask.MaskType");
            // 
            // overwriteProductsControl
            // 
            resources.ApplyResources(overwriteProductsControl, "overwriteProductsControl");
            overwriteProductsControl.Name = "overwriteProductsControl";
            // 
            // checkEditOverwriteProducts
            // 
            resources.ApplyResources(checkEditOverwriteProducts, "checkEditOverwriteProducts");
            checkEditOverwriteProducts.Name = "checkEditOverwriteProducts";
            checkEditOverwriteProducts.Properties.Caption = resources.GetString("checkEditOverwriteProducts.Properties.Caption");
            checkEditOverwriteProducts.CheckedChanged += new EventHandler(CheckEditOverwriteProductsCheckedChanged);
            // 
            // checkEditOverwriteSubProducts
            // 
            resources.ApplyResources(checkEditOverwriteSubProducts, "checkEditOverwriteSubProducts");
            checkEditOverwriteSubProducts.Name = "checkEditOverwriteSubProducts";
            checkEditOverwriteSubProducts.Properties.Caption = resources.GetString("checkEditOverwriteSubProducts.Properties.Caption");
            checkEditOverwriteSubProducts.CheckedChanged += new EventHandler(CheckEditOverwriteSubProductsCheckedChanged);
            // 
            // overwriteSubProductsControl
            // 
            resources.ApplyResources(overwriteSubProductsControl, "overwriteSubProductsControl");
            overwriteSubProductsControl.Name = "overwriteSubProductsControl";
            // 
            // canSelectionControl
            // 
            canSelectionControl.AddAllCansAutomatically = false;
            resources.ApplyResources(canSelectionControl, "canSelectionControl");
            canSelectionControl.DefaultCanVisible = true;
            canSelectionControl.FixedAmountOfCans = -1;
            canSelectionControl.MaxAmountOfCans = -1;
            canSelectionControl.Name = "canSelectionControl";
            // 
            // BelvitoShopConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(canSelectionControl);
            Controls.Add(overwriteSubProductsControl);
            Controls.Add(checkEditOverwriteSubProducts);
            Controls.Add(checkEditOverwriteProducts);
            Controls.Add(overwriteProductsControl);
            Controls.Add(textEditFraction);
            Controls.Add(labelControlFraction);
            Controls.Add(textEditUnit);
            Controls.Add(labelControlUnit);
            Name = "BelvitoShopConfigurationControl";
            ((ISupportInitialize)textEditUnit.Properties).EndInit();
            ((ISupportInitialize)textEditFraction.Properties).EndInit();
            ((ISupportInitialize)checkEditOverwriteProducts.Properties).EndInit();
            ((ISupportInitialize)checkEditOverwriteSubProducts.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
