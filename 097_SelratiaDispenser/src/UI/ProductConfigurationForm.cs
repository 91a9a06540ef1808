/*
 * Puts a ProductConfigurationControl in a dialog that edits one can data row. The control's row,
 * binders and data browser are exposed as pass-through properties. Setting CanDataRow pushes the
 * row into the control, asks it to propagate the data, and retitles the window, so callers set it
 * before showing the form. OK closes the dialog with DialogResult.OK only when validation and the
 * control's data collection both succeed. Cancel rolls back uncommitted edits on the row.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.DevExpressTranslation;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Dispenser.UI
{
    public class ProductConfigurationForm : RootForm2 
    {
        #region WinForms Designer definitions
        private IContainer components;
        private ProductConfigurationControl productConfigurationControl;
        public SimpleButton buttonOK;
        private SimpleButton buttonCancel;
        #endregion

        public ProductConfigurationForm()
        {
            InitializeComponent();
            Icon = ImageLoader.Instance.GetTintingIcon();
        }

        /// <summary>
        /// Hidden keeps the designer from writing these values into InitializeComponent; they are
        /// meant to be set in code after construction.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TintingDS.CanDataRow CanDataRow
        {
            get
            {
                return productConfigurationControl.CanDataRow;
            }
            // The row is assigned before PropagateData, and the caption is built only after
            // propagation, from the control's FullName.
            set
            {
                productConfigurationControl.CanDataRow = value;
                productConfigurationControl.PropagateData();
                Text = Literals.Instance["PRODUCT_CONFIGURATION"] + " " + productConfigurationControl.FullName;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CanData_Binder> CanDataBinders
        {
            get { return productConfigurationControl.CanDataBinders; }
            set { productConfigurationControl.CanDataBinders = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDataBrowser DataBrowser
        {
            get
            {
                return productConfigurationControl.DataBrowser;
            }
            set
            {                
                productConfigurationControl.DataBrowser = value;                
            }            
        }

        private void ButtonOkClick(object sender, System.EventArgs e)
        {
            // The wait cursor covers validation and collection and is reset afterwards, whether
            // the dialog closed or stayed open after a failure.
            Cursor = Cursors.WaitCursor;
            // Short-circuits, so CollectData runs only when form validation passes and a failed
            // validation writes nothing back through the control.
            if (Validate() && productConfigurationControl.CollectData())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            Cursor = Cursors.Default;
        }

        private void ButtonCancelClick(object sender, System.EventArgs e)
        {
            // The cancel button has DialogResult.Cancel and CausesValidation false, so the dialog
            // closes without validating. This handler only reverts the row's changes since its
            // last AcceptChanges.
            CanDataRow.RejectChanges();
        }

        /// <summary>
        /// Keeps the caption in the same format as the CanDataRow setter whenever the control
        /// reports a name change.
        /// </summary>
        private void ProductConfigurationControlNameChanged(object sender, System.EventArgs e)
        {
            Text = Literals.Instance["PRODUCT_CONFIGURATION"] + " " + productConfigurationControl.FullName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region WinForms Designer Component declarations
        /// <summary>
        /// Layout and text come from the form's resources. The control's data properties start as
        /// null and are filled later through the pass-through properties.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProductConfigurationForm));
            buttonOK = new SimpleButton();
            buttonCancel = new SimpleButton();
            productConfigurationControl = new ProductConfigurationControl();
            SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.Click += new System.EventHandler(ButtonOkClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.CausesValidation = false;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Click += new System.EventHandler(ButtonCancelClick);
            // 
            // productConfigurationControl
            // 
            resources.ApplyResources(productConfigurationControl, "productConfigurationControl");
            productConfigurationControl.CanData = null;
            productConfigurationControl.CanDataRow = null;
            productConfigurationControl.DataBrowser = null;
            productConfigurationControl.Name = "productConfigurationControl";
            productConfigurationControl.NameChanged += new System.EventHandler(ProductConfigurationControlNameChanged);
            // 
            // ProductConfigurationForm
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Controls.Add(productConfigurationControl);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ProductConfigurationForm";
            ResumeLayout(false);

        }
        #endregion     
    }
}
