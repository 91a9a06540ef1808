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
    /// An extension of the DevExpress LookupEdit component. It shows a list of colorantsets.
    /// </summary>
    /// <remarks>
    /// The primary key is the Guid property <see cref="DevExpress.XtraEditors.BaseEdit.EditValue" />
    /// </remarks>
    public class ColorantSetLookup : LookUpEdit
    {
        #region Fields

        /// <summary>
        /// A list of the selected colorantsets.
        /// </summary>
        protected ColorantSetListDS colorantSetListDS;

        /// <summary>
        /// When set to TRUE, it will select the last selected colorantset of the user.
        /// </summary>
        protected bool autoSelectEntry;

        /// <summary>
        /// Designer-created repository item; the lookup is configured through the inherited
        /// Properties.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit fProperties;

        /// <summary>
        /// The last selected colorantset. <seealso cref="ColorantSetLookup.AutoSelectEntry"/>
        /// </summary>
        protected Guid autoColorantsetId;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorantSetLookup"/> class.
        /// </summary>
        public ColorantSetLookup()
        {
            this.InitializeComponent();
            // Both accessibility strings are set to the same fixed name so UI automation can find
            // the control.
            this.Properties.AccessibleName = "ColorantSetLookup";
            this.Properties.AccessibleDescription = "ColorantSetLookup";
        }

        #endregion

        #region Component designer generated code

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // fProperties
            // 
            this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.fProperties.Name = "fProperties";
            this.EnabledChanged += new System.EventHandler(this.ColorantSetLookup_EnabledChanged);
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Overrides

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The data query is skipped in the designer, where the user's colorant sets cannot be
            // loaded.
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
            // A disabled lookup drops its data source instead of querying, and re-enabling reloads
            // the list through EnabledChanged.
            if (this.Enabled == true)
            {
                this.SuspendLayout();
                // Columns are added only on the first load, so repeated updates do not duplicate
                // them.
                if (this.Properties.Columns.Count == 0)
                {
                    this.Properties.Columns.AddRange(new LookUpColumnInfo[] {
                        new LookUpColumnInfo("Name", "Name", 150, FormatType.None, "", true, HorzAlignment.Near, ColumnSortOrder.Ascending),
                        new LookUpColumnInfo("Memo", "Memo", 150, FormatType.None, "", true, HorzAlignment.Near, ColumnSortOrder.None)});
                    this.Properties.DisplayMember = "Name";
                    // EditValue holds the ColorantSet_OID Guid, not the displayed name.
                    this.Properties.ValueMember = "ColorantSet_OID";
                }

                // The list is fetched again on every update, so each enable or load shows the
                // current user's sets.
                this.colorantSetListDS = ColorantSets.GetColorantSetListForCurrentUser();
                this.Properties.DataSource = this.colorantSetListDS.ColorantSet;

                // Auto-selection needs at least one row; on an empty list EditValue is left
                // untouched.
                if (this.autoSelectEntry && this.colorantSetListDS.ColorantSet.Count > 0)
                {
                    // The stored id wins only if it still exists in the fresh list; otherwise the
                    // first row is chosen.
                    if (this.colorantSetListDS.ColorantSet.FindByColorantSet_OID(this.autoColorantsetId) != null)
                    {
                        this.EditValue = this.autoColorantsetId;
                    }
                    else
                    {
                        this.EditValue = this.colorantSetListDS.ColorantSet[0].ColorantSet_OID;
                    }
                }

                this.ResumeLayout();
            }
            else
            {
                this.Properties.DataSource = null;
            }
        }

        private void ColorantSetLookup_EnabledChanged(object sender, EventArgs e)
        {
            this.UpdateItems();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Set this to true if you want the last selected entry of the colorantset lookup to be selected.
        /// <para>
        /// The main purpose of this is that the default colorantset is already present.
        /// </para>
        /// </summary>
        [DefaultValue(false)]
        public bool AutoSelectEntry
        {
            get { return this.autoSelectEntry; }
            set { this.autoSelectEntry = value; }
        }

        /// <summary>
        /// Gets or sets the automatic colorantset id.
        /// <para>
        /// Note that only this selected id can be stored into the component design but not the colorantset name. 
        /// Therefore you have to use this property to restore the last selected colorantset when using the auto select entry property.
        /// </para>
        /// </summary>
        /// <value>The automatic colorantset id.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid AutoColorantsetId
        {
            get { return this.autoColorantsetId; }
            set { this.autoColorantsetId = value; }
        }
        #endregion

    }
}
