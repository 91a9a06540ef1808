/*
 * Shows the custom properties of one production data record. The constructor lets the properties
 * control offer edit fields only if the current user has the matching permission. Init loads the
 * properties stored under "ProductionData" for the row's OID and hands them to that control.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using System;

namespace Selratia.DataBrowser.DetailView
{
    public class ProductionDataDetailView : DetailViewControl
    {
        private System.ComponentModel.IContainer components;
        private Selratia.Controls.UI.CustomPropertiesControl customProperties;

        public ProductionDataDetailView()
        {
            InitializeComponent();
            // When ObjectFactory is null, editing stays off and no user state is requested.
            customProperties.HasEditFields = ObjectFactory != null && ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditCustomPropertiesFromDataBrowserAllowed);
        }

        public override bool Init()
        {
            
            // `as` yields null both for a null DataRow and for any other row type, and either case
            // takes the else branch.
            Biz.Datasets.TintingDS.ProductionDataRow productionDataRow = DataRow as Biz.Datasets.TintingDS.ProductionDataRow;

            if (productionDataRow != null)
            {
                Guid productionDataOID = productionDataRow.ProductionData_OID;

                PropertiesBO propertiesBO = PropertiesBO.LoadPropertiesFromDatabase("ProductionData",productionDataOID);

                customProperties.PropertiesBO = propertiesBO;
                customProperties.CustomPropertiesType = CustomPropertiesType.PRODUCTIONDATA;
                // PropagateData comes last, after both the properties and their type have been set
                // on the control.
                customProperties.PropagateData();
                IsInitialized = true;
            }
            else
            {
                // The control is not cleared here, so it keeps whatever it showed before.
                IsInitialized = false;
            }

            return IsInitialized;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            customProperties = new Selratia.Controls.UI.CustomPropertiesControl();
            SuspendLayout();
            // 
            // customProperties
            // 
            customProperties.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                      | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            customProperties.Location = new System.Drawing.Point(21, 0);
            customProperties.Name = "customProperties";
            customProperties.Size = new System.Drawing.Size(356, 158);
            customProperties.TabIndex = 13;
            // 
            // ProductionDataDetailView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(customProperties);
            Name = "ProductionDataDetailView";
            Size = new System.Drawing.Size(377, 158);
            Controls.SetChildIndex(customProperties, 0);
            ResumeLayout(false);
        }
    }
}
