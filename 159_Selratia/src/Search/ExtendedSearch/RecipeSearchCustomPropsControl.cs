/*
 * Edits custom-property search criteria in two groups, one for result property types and one for
 * production-data property types. PropagateData loads each group's property types from the
 * database into a new PropertiesBO, applies the values stored in the extended search BO's
 * CustomPropertiesSet, and binds each BO to an inner CustomPropertiesControl with checkboxes.
 * CollectData runs the other way: the inner controls write back, the shared set is cleared, and
 * the enabled properties of each enabled group are appended to it. The two BO fields are assigned
 * only by PropagateData, which the ControllerChanged handler calls, so CollectData relies on that
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Data.Properties;
using Selratia.DataLayer;
using Selratia.Domain;

namespace Selratia.Search.ExtendedSearch
{
    public class RecipeSearchCustomPropsControl : RootControl
    {
        /// <summary>
        /// Rebuilt on every PropagateData and handed to customPropsResult, which edits it in place;
        /// CollectData then reads the edited properties from it.
        /// </summary>
        protected PropertiesBO resultPropsBO;
        protected PropertiesBO prodDataPropsBO;
        private CustomPropertiesControl customPropsResult;
        private CustomPropertiesControl customPropsProdData;
        private DevExpress.XtraEditors.GroupControl groupControlResult;
        private DevExpress.XtraEditors.GroupControl groupControlProdData;
        #region Public Properties
        private bool showResultProperties = true;
        [DefaultValue (true)]
        public bool ShowResultProperties
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return showResultProperties; }
            set 
            { 
                showResultProperties = value;
                // The group control (and with it the inner properties control) follows this flag;
                // CollectData checks the group controls' Enabled state.
                groupControlResult.Enabled = value;
            }            
        }

        private bool showProdDataProperties = true;
        /// <summary>
        /// Works like ShowResultProperties, but for the production-data group.
        /// </summary>
        [DefaultValue (true)]
        public bool ShowProdDataProperties
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return showProdDataProperties; }
            set 
            { 
                showProdDataProperties = value;
                groupControlProdData.Enabled = value;
            }
        }
        #endregion
        public RecipeSearchCustomPropsControl()
        {
            //
            // Required designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The inner controls are flushed first so the BOs hold the user's edits before they are
        /// copied. Result properties are appended before production data, so they get the lower
        /// keys.
        /// </summary>
        internal override void CollectData()
        {
            // Calling CollectData forces an update of the underlying BO sets.
            this.customPropsResult.CollectData ();
            this.customPropsProdData.CollectData ();
            CustomPropertiesSet extSearchPropsSet = this.SearchController.ExtendedSearchBO.CustomPropertiesSet;
            // The set is rebuilt from scratch each time; without clearing, earlier collected rows
            // would stay and the same properties would appear twice.
            extSearchPropsSet.Clear ();
            if (groupControlResult.Enabled)
            {
                CopyToExtendedSearchBO (resultPropsBO, extSearchPropsSet);
            }
            if (groupControlProdData.Enabled)
            {
                CopyToExtendedSearchBO (prodDataPropsBO, extSearchPropsSet);
            }
            return;
        }

        /// <summary>
        /// Appends one CustomProperties row to custPropsSet for each Property whose row is Enabled,
        /// copying its type ID, the type's table name and its value; disabled properties are
        /// skipped entirely.
        /// </summary>
        private static void CopyToExtendedSearchBO(PropertiesBO propsBO, CustomPropertiesSet custPropsSet)
        {
            foreach (Property aProp in propsBO.PropertySet )
            {
                string propertyType_ID = aProp.DataRow.PropertyType_ID;

                if (aProp.DataRow.Enabled)
                {
                    Selratia.Biz.Sample.CustomProperties custProps = new Selratia.Biz.Sample.CustomProperties (custPropsSet);

                    // Use Enabled to get those properties the user wants to search for.

                    custProps.DataRow.PropertyType_ID = propertyType_ID;
                    custProps.DataRow.TableName = aProp.PropertyType.DataRow.TableName;
                    
                    // The following is used to make sure the properties will stay in the order as
                    // they are in the properties dialog. 
                    custProps.PrimaryKey = custPropsSet.DataTable.Rows.Count;
                    string aPropValue = aProp.Value;
                    // The value is assigned only when the row has none yet or holds a different
                    // string.
                    if (custProps.DataRow.IsValueNull() || custProps.DataRow.Value != aPropValue)
                    {
                        custProps.DataRow.Value = aPropValue;
                    }
                }
            }            
        }

        /// <summary>
        /// The inner CollectData calls return the validity. Because &amp;&amp; short-circuits, the
        /// production-data control is not collected when the result control fails.
        /// </summary>
        internal override bool IsValid ()
        {
            return customPropsResult.CollectData () && customPropsProdData.CollectData ();
        }

        /// <summary>
        /// Builds two PropertiesDS objects with one retrieve criterion each: the RESULT type name
        /// or "ProductionData", each with Guid.Empty. It fills them from the database, wraps them
        /// in new PropertiesBOs and rebinds the inner controls.
        /// </summary>
        internal override void PropagateData()
        {
            customPropsResult.Clear ();
            customPropsProdData.Clear ();
            ExtendedSearchBo extendedSearchBo = this.SearchController.ExtendedSearchBO;

            // Make new empty retrievedata
            PropertiesDS resultPropertyTypeDS = new PropertiesDS ();
            resultPropertyTypeDS.RetrieveCriteria.AddRetrieveCriteriaRow (1,
                Domain.Constants.CustomPropertiesType.RESULT.Name, System.Guid.Empty);

            PropertiesDS prodDataPropertyTypeDS = new PropertiesDS ();
            prodDataPropertyTypeDS.RetrieveCriteria.AddRetrieveCriteriaRow (1,
                "ProductionData", System.Guid.Empty);

            // Fill the data with the properties from the DB
            using (CustomPropertiesDO customPropertiesDO = new CustomPropertiesDO ())
            {
                // The using block disposes the data object once both retrievals are done.
                customPropertiesDO.GetPropertyType (resultPropertyTypeDS);
                customPropertiesDO.GetPropertyType (prodDataPropertyTypeDS);
            }

            // Make the PropertiesBO object from this data
            this.resultPropsBO = new PropertiesBO (resultPropertyTypeDS);
            this.prodDataPropsBO = new PropertiesBO (prodDataPropertyTypeDS);

            // Fill the properties with the existing propertyTypes and values from the BO set
            IDictionary<string,string> extendedSearchValueMap = extendedSearchBo.CustomPropertiesSet.GetValuesAsMap();

            // Both BOs receive the same full map that is built from the whole CustomPropertiesSet.
            resultPropsBO.SetValues (extendedSearchValueMap);
            prodDataPropsBO.SetValues (extendedSearchValueMap);

            // Make the customProperties custPropsRef objects             
            customPropsResult.PropertiesBO = this.resultPropsBO;
            customPropsResult.CustomPropertiesType = Domain.Constants.CustomPropertiesType.RESULT;
            customPropsResult.HasCheckBoxes = true;            
            customPropsResult.PropagateData ();

            customPropsProdData.PropertiesBO = this.prodDataPropsBO;
            customPropsProdData.CustomPropertiesType = Domain.Constants.CustomPropertiesType.PRODUCTIONDATA;
            customPropsProdData.HasCheckBoxes = true;
            customPropsProdData.PropagateData ();
        }

        /// <summary>
        /// Any controller change reloads both groups from the controller's extended search BO.
        /// </summary>
        private void OnControllerChanged(object sender, EventArgs e)
        {
            this.PropagateData ();
        }

        /// <summary>
        /// Each group's height is its inner split container height plus 35, and the production
        /// group sits 9 below the result group. Example: a split container height of 200 gives a
        /// result group height of 235 and a production-data Top of 244. Heights are assigned only
        /// when they differ.
        /// </summary>
        private void RecipeSearchCustomPropsControl_Layout(object sender, LayoutEventArgs e)
        {
            groupControlProdData.Top = groupControlResult.Bottom + 9;
            int customPropsResultHeight = this.customPropsResult.splitContainerCustomProperties.Height + 35;
            int customPropsProdDataHeight = this.customPropsProdData.splitContainerCustomProperties.Height + 35;

            if (groupControlResult.Height != customPropsResultHeight)
            {
                this.groupControlResult.Height = customPropsResultHeight;
                this.groupControlProdData.Top = customPropsResultHeight + 9;
            }
            if (groupControlProdData.Height != customPropsProdDataHeight)
            {
                groupControlProdData.Height = customPropsProdDataHeight;    
            }
        }
        /// <summary>
        /// Designer code: the layout comes from resources, and the ControllerChanged and Layout
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeSearchCustomPropsControl));
            this.customPropsResult = new Selratia.Controls.UI.CustomPropertiesControl();
            this.customPropsProdData = new Selratia.Controls.UI.CustomPropertiesControl();
            this.groupControlResult = new DevExpress.XtraEditors.GroupControl();
            this.groupControlProdData = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlResult)).BeginInit();
            this.groupControlResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlProdData)).BeginInit();
            this.groupControlProdData.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTipController
            // 
            this.toolTipController.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("toolTipController.Appearance.Font")));
            this.toolTipController.Appearance.Options.UseFont = true;
            // 
            // customPropsResult
            // 
            resources.ApplyResources(this.customPropsResult, "customPropsResult");
            this.customPropsResult.Name = "customPropsResult";
            // 
            // customPropsProdData
            // 
            resources.ApplyResources(this.customPropsProdData, "customPropsProdData");
            this.customPropsProdData.Name = "customPropsProdData";
            // 
            // groupControlResult
            // 
            resources.ApplyResources(this.groupControlResult, "groupControlResult");
            this.groupControlResult.Controls.Add(this.customPropsResult);
            this.groupControlResult.Name = "groupControlResult";
            // 
            // groupControlProdData
            // 
            resources.ApplyResources(this.groupControlProdData, "groupControlProdData");
            this.groupControlProdData.Controls.Add(this.customPropsProdData);
            this.groupControlProdData.Name = "groupControlProdData";
            // 
            // RecipeSearchCustomPropsControl
            // 
            this.Controls.Add(this.groupControlProdData);
            this.Controls.Add(this.groupControlResult);
            this.Name = "RecipeSearchCustomPropsControl";
            resources.ApplyResources(this, "$this");
            this.ControllerChanged += new System.EventHandler(this.OnControllerChanged);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.RecipeSearchCustomPropsControl_Layout);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlResult)).EndInit();
            this.groupControlResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlProdData)).EndInit();
            this.groupControlProdData.ResumeLayout(false);
            this.ResumeLayout(false);

        }
   }
}
