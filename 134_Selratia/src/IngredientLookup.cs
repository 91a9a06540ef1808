using System;
using System.ComponentModel;

using Selratia.Biz.Datasets;
using Selratia.Data.ColorantSet;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia
{
    /// <summary>
    /// An extension of the DevExpress LookupEdit component. It shows the list of all ingredients of a specific colorantset.
    /// </summary>
    /// <remarks>
    /// The primary key is the Guid property <see cref="DevExpress.XtraEditors.BaseEdit.EditValue" />
    /// and the colorantset reference is the Guid property <see cref="Colorantset"/>.
    /// 
    /// This can also be used when you want to display all ingredients of all colorantset (for global settings).
    ///</remarks>
    public class IngredientLookup : LookUpEdit
    {
        #region Fields

        protected ColorantSetDS colorantSetDS;
        protected Guid colorantset_OID = Guid.Empty;
        /// <summary>
        /// Starts unequal to Guid.Empty, so the first update always loads the data even when no
        /// colorant set was assigned.
        /// </summary>
        protected Guid lastUsedColorantSetOID = new Guid("EB90ADB5-DE57-4098-9B9C-BF413A44045F");

        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit fProperties;
        private bool showOnlyBinders;

        #endregion

        #region Events 
        /// <summary>
        /// Occurs when [colorantset OID changed].
        /// </summary>
        public event EventHandler ColorantsetOIDChanged;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="IngredientLookup"/> class.
        /// </summary>
        public IngredientLookup()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Component designer generated code

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IngredientLookup));
            this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // fProperties
            // 
            resources.ApplyResources(this.fProperties, "fProperties");
            this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.fProperties.Name = "fProperties";
            this.EnabledChanged += new System.EventHandler(this.IngredientLookup_EnabledChanged);
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Overrides

        protected override void OnLoaded()
        {
            base.OnLoaded();
            if (!this.DesignMode)
            {
                this.UpdateItems();
            }
        }
        #endregion

        #region Private and protected methods

        /// <summary>
        /// Updates the list.
        /// </summary>

        protected void UpdateItems()
        {
            if (this.Enabled == true)
            {
                this.SuspendLayout();
                if (this.Properties.Columns.Count == 0)
                {
                    this.Properties.Columns.AddRange(new LookUpColumnInfo[] {
                        new LookUpColumnInfo("TradeName", "Name", 120, FormatType.None, "", true, HorzAlignment.Near, ColumnSortOrder.Ascending),
                        new LookUpColumnInfo("Memo", "Memo", 120, FormatType.None, "", true, HorzAlignment.Near, ColumnSortOrder.None)});
                    this.Properties.PopupFormWidth = 240;
                    this.Properties.DisplayMember = "TradeName";
                    this.Properties.ValueMember = "Ingredient_OID";
                }

                // The data set is reloaded only when the colorant set changed since the last load;
                // otherwise the cached rows are bound again.
                if (this.colorantset_OID != this.lastUsedColorantSetOID)
                {

                    // An empty Guid means all ingredients of all colorant sets; ShowOnlyBinders is
                    // then ignored.
                    if (this.colorantset_OID == Guid.Empty)
                    {
                        this.colorantSetDS = ColorantSets.GetAllIngredientList();
                    }
                    else
                    {
                        this.colorantSetDS = ColorantSets.GetColorantSetDs(this.colorantset_OID);
                        if (this.showOnlyBinders)
                        {
                            // Removal runs backwards so indexes of rows not yet visited stay
                            // valid. Only rows with IngredientType 1 are kept.
                            for (int i = this.colorantSetDS.Ingredient.Count - 1; i >= 0; i--)
                            {
                                if (this.colorantSetDS.Ingredient[i].IngredientType != 1)
                                {
                                    this.colorantSetDS.Ingredient.RemoveIngredientRow(this.colorantSetDS.Ingredient[i]);
                                }
                            }
                        }
                    }
                    // Missing trade names are filled before binding, because TradeName is the
                    // display column.
                    SetTradeName(this.colorantSetDS);
                    this.lastUsedColorantSetOID = this.colorantset_OID;
                }

                this.Properties.DataSource = this.colorantSetDS.Ingredient;

                this.ResumeLayout();
            }
            else
            {
                this.Properties.DataSource = null;
            }
        }

        private static void SetTradeName(ColorantSetDS colorantset)
        {
            foreach (ColorantSetDS.IngredientRow ingredientRow in colorantset.Ingredient)
            {
                // Deleted rows are skipped, because reading their fields throws.
                if (ingredientRow.RowState != System.Data.DataRowState.Deleted)
                {
                    // A null or empty TradeName falls back to Name.
                    if (ingredientRow.IsTradeNameNull() || ingredientRow.TradeName.Length == 0)
                    {
                        ingredientRow.TradeName = ingredientRow.Name;
                    }
                }
            }
        }
        private void IngredientLookup_EnabledChanged(object sender, EventArgs e)
        {
            this.UpdateItems();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the colorantset, you are using for the ingredientslist.
        /// <para>
        /// When the guid is empty, the lookup showes all ingredients (used for global settings).
        /// </para>
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid Colorantset
        {
            get { return this.colorantset_OID; }
            set
            {
                // Setting the same value again does nothing and raises no event.
                if (this.colorantset_OID != value)
                {
                    this.colorantset_OID = value;
                    // The list is reloaded before the event fires, so handlers already see the new
                    // ingredients.
                    this.UpdateItems();
                    if (this.ColorantsetOIDChanged != null)
                    {
                        this.ColorantsetOIDChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show only the binders or all ingredients of a colorantset.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
       public bool ShowOnlyBinders
        {
            get{return this.showOnlyBinders;}
            // Changing this alone reloads nothing; it takes effect when the colorant set next
            // changes.
            set{this.showOnlyBinders = value;}
        }
        #endregion
    }
}
