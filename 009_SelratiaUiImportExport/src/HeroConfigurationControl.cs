/*
 * Combines a can selection control and two overwrite-list controls (one for products, one for
 * collections) into a single configuration panel, along with a millilitre/gram unit choice. The
 * list and dictionary properties pass straight through to the child controls, so reading them
 * returns whatever the children currently hold. Layout is maintained by hand. When a child reports
 * a size change or an overwrite check box is toggled, the controls below it are moved by the same
 * offset, and this control's own Height and Width grow or shrink to match. The products group sits
 * above the collections group, so every change in the products group's height also shifts the
 * collections group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors;
using Selratia.Domain.DbEntities.TintingAggregate;
using log4net;

namespace Selratia.Ui.ImportExport
{
    public partial class HeroConfigurationControl : XtraUserControl
    {
        #region Global values
        /// <summary>
        /// Holds the last value given to CanList, but the getter ignores it and reads the can
        /// selection control instead.
        /// </summary>
        private List<CanData> canList;
        /// <summary>
        /// Holds the last value given to ProductList; reads go to overwriteProductsControl instead.
        /// </summary>
        private List<string> productList;
        /// <summary>
        /// Holds the last value given to CollectionList; reads go to overwriteCollectionsControl
        /// instead.
        /// </summary>
        private List<string> collectionList;
        #endregion

        #region Public properties
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CanData> CanList
        {
            get
            {
                return canSelectionControl.CanList;
            }
            set
            {
                canList = value;
                // Null or empty input is stored in the field but not forwarded, so the can control
                // keeps its previous list. For example, setting an empty list and then reading
                // CanList still returns the old cans.
                if (null != canList && 0 < canList.Count)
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
                // Unlike CanList, null or empty input clears the product control by giving it a
                // fresh empty list instead of leaving the old entries in place.
                if (null != productList && 0 < productList.Count)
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
                // The collections group reuses OverwriteProductsControl, so collections are read
                // and written through that control's ProductList.
                return overwriteCollectionsControl.ProductList;
            }
            set
            {
                collectionList = value;
                if (null != collectionList && 0 < collectionList.Count)
                {
                    overwriteCollectionsControl.ProductList = collectionList;
                }
                else
                {
                    overwriteCollectionsControl.ProductList = new List<string>();
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsWeight
        {
            get
            {
                // The two unit handlers at the end of the class keep gram and millilitre mutually
                // exclusive, so false here means millilitre is selected.
                return checkEditGram.Checked;
            }
        }

        #endregion

        #region Constructor
        public HeroConfigurationControl()
        {
            InitializeComponent();

            // The collections control is the product-overwrite control relabelled for collections.
            // It stays hidden until its check box is ticked.
            overwriteCollectionsControl.ControlSizeChanged += new ControlSizeEventHandler(OnCollectionControlSizeChanged);
            overwriteCollectionsControl.Visible = false;
            overwriteCollectionsControl.SetGroupControlTitle(TextRes.OverWriteCollections);
            overwriteCollectionsControl.SetProductLabelText(TextRes.Collection + ":");

            overwriteProductsControl.ControlSizeChanged += new ControlSizeEventHandler(OnProductControlSizeChanged);
            overwriteProductsControl.Visible = false;
            // The products group starts hidden, so its space is removed by lifting the collections
            // check box and control up by the products control's effective height.
            // CheckEditOverwriteProductsCheckedChanged moves them back down by the same amount
            // when products are ticked, so these two shifts must stay symmetric.
            UpdateLocationOfCollectionGroupControls(0, overwriteProductsControl.GetEffectiveHeight() * -1);

            canSelectionControl.ControlSizeChanged += new ControlSizeEventHandler(OnCanControlSizeChanged);
            canSelectionControl.DefaultCanVisible = true;
        }

        private void OnCanControlSizeChanged(object sender, ControlSizeEventArgs e)
        {
            // A size change in the can control pushes both groups below it by the same offset and
            // resizes this control. For example, an OffsetY of 30 moves the product and collection
            // groups down 30 pixels and adds 30 to Height.
            UpdateLocationOfProductGroupControls(e.OffsetX, e.OffsetY);
            UpdateLocationOfCollectionGroupControls(e.OffsetX, e.OffsetY);
            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        #endregion

        #region Properties
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<CanData, bool> CanDictionary
        {
            get
            {
                return canSelectionControl.CanDictionary;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> ProductDictionary
        {
            get
            {
                // Returns the product control's dictionary directly, with no check of the
                // overwrite check box.
                return overwriteProductsControl.ProductDictionary;
            }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> CollectionDictionary
        {
            get
            {
                return overwriteCollectionsControl.ProductDictionary;
            }
        }

        #endregion

        #region Methods
        public bool HasOverwrittenProducts()
        {
            // Reports only the check box state and does not inspect whether ProductDictionary has
            // any entries.
            return (checkEditOverwriteProducts.Checked);
        }

        public bool HasOverwrittenCollections()
        {
            return (checkEditOverwriteCollections.Checked);
        }

        #endregion

        #region Event handlers
        private void OnCollectionControlSizeChanged(object sender, ControlSizeEventArgs e)
        {
            // Collections are the lowest group, so only their own size and this control's size
            // change, and nothing else is moved.
            UpdateSizeOfCollectionGroupControls(e.OffsetX, e.OffsetY);
            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        private void OnProductControlSizeChanged(object sender, ControlSizeEventArgs e)
        {
            // A size change in the products group shifts the collections group below it by the
            // same offset, which keeps the two groups from overlapping.
            UpdateSizeOfProductGroupControls(e.OffsetX, e.OffsetY);
            UpdateLocationOfCollectionGroupControls(e.OffsetX, e.OffsetY);
            this.Height += e.OffsetY;
            this.Width += e.OffsetX;
        }

        private void UpdateSizeOfCollectionGroupControls(int xOffset, int yOffset)
        {
            // Offsets are added to the current size, so a negative offset shrinks the control.
            overwriteCollectionsControl.Height = overwriteCollectionsControl.Height + yOffset;
            overwriteCollectionsControl.Width = overwriteCollectionsControl.Width + xOffset;
        }

        private void UpdateLocationOfCollectionGroupControls(int xOffset, int yOffset)
        {
            // The check box and its control are moved together so the collections group stays
            // aligned as one unit.
            checkEditOverwriteCollections.Location = new System.Drawing.Point(checkEditOverwriteCollections.Location.X + xOffset, checkEditOverwriteCollections.Location.Y + yOffset);
            overwriteCollectionsControl.Location = new System.Drawing.Point(overwriteCollectionsControl.Location.X + xOffset, overwriteCollectionsControl.Location.Y + yOffset);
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


        #endregion
        private void CheckEditOverwriteCollectionsCheckedChanged(object sender, EventArgs e)
        {
            // Showing the collections control adds its effective height to this control, and
            // hiding it subtracts GetEffectiveHeight again.
            if (checkEditOverwriteCollections.Checked)
            {
                overwriteCollectionsControl.Visible = true;
                this.Height += overwriteCollectionsControl.GetEffectiveHeight();
            }
            else
            {
                overwriteCollectionsControl.Visible = false;
                this.Height -= overwriteCollectionsControl.GetEffectiveHeight();
            }
        }

        private void CheckEditOverwriteProductsCheckedChanged(object sender, EventArgs e)
        {
            if (checkEditOverwriteProducts.Checked)
            {
                // The collections group is moved down before the products control is shown, which
                // reopens the gap the constructor closed.
                UpdateLocationOfCollectionGroupControls(0, overwriteProductsControl.GetEffectiveHeight());
                overwriteProductsControl.Visible = true;
                this.Height += overwriteProductsControl.GetEffectiveHeight();
            }
            else
            {
                // This reverses the shift above, lifting the collections group back into the space
                // the hidden products control leaves.
                UpdateLocationOfCollectionGroupControls(0, overwriteProductsControl.GetEffectiveHeight() * -1);
                overwriteProductsControl.Visible = false;
                this.Height -= overwriteProductsControl.GetEffectiveHeight();
            }
        }

        private void checkEditMilliLiter_CheckedChanged(object sender, EventArgs e)
        {
            // Both boxes share RadioGroupIndex 1, and this handler also sets gram to the opposite
            // of millilitre, so exactly one unit is checked.
            checkEditGram.Checked = !checkEditMilliLiter.Checked;
        }

        private void checkEditGram_CheckedChanged(object sender, EventArgs e)
        {
            // This mirrors the millilitre handler, so IsWeight always reflects the single selected
            // unit.
            checkEditMilliLiter.Checked = !checkEditGram.Checked;
        }

    }
}
