/*
 * Base panel for the extended-search screens. It holds the current SearchController and raises
 * ControllerChanged when a different one is assigned. It also keeps a tooltip controller for
 * derived panels and creates one ErrorProvider per control on demand to show validation messages.
 * Derived panels supply IsValid, CollectData and PropagateData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Selratia.Search.ExtendedSearch
{
    public class RootControl : XtraUserControl
    {
        protected SearchController searchController;
        /// <summary>
        /// Stays null until the first SetErrorProvider call. It then maps each flagged control to
        /// its own ErrorProvider.
        /// </summary>
        IDictionary<Control, ErrorProvider> errorProviders;
        protected DevExpress.Utils.ToolTipController toolTipController;
        private System.ComponentModel.IContainer components;

        public RootControl()
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SearchController SearchController
        {
            get
            {
                return searchController;
            }
            internal set
            {
                // The event fires only when the reference actually changes, so assigning the same
                // controller again raises nothing.
                if (searchController != value)
                {
                    searchController = value;
                    if (ControllerChanged != null)
                        ControllerChanged(this, new EventArgs());
                }
            }
        }

        public event EventHandler ControllerChanged;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.SuspendLayout();

            this.toolTipController.Appearance.Font = new System.Drawing.Font("Tahoma", 9F);
            this.toolTipController.Appearance.Options.UseFont = true;
            this.toolTipController.AutoPopDelay = 15000;
            this.toolTipController.ShowBeak = true;

            this.Name = "BaseControl";
            this.ResumeLayout(false);
        }

        internal void ClearErrorProviders()
        {
            if (errorProviders != null)
            {
                // Each message is blanked before the dictionary is emptied so the icons disappear.
                // After Clear, the next SetErrorProvider call builds a fresh provider.
                foreach (Control control in errorProviders.Keys)
                    errorProviders[control].SetError(control, string.Empty);
                errorProviders.Clear();
            }
        }

        protected void SetErrorProvider(Control control, string message)
        {
            SetErrorProvider(control, message, ErrorIconAlignment.MiddleRight);
        }

        protected void SetErrorProvider(Control control, string message, ErrorIconAlignment iconAlignment)
        {
            if (errorProviders == null)
                errorProviders = new Dictionary<Control, ErrorProvider>();

            ErrorProvider errorProvider;
            // The first error for a control creates its provider with the given alignment. Later
            // calls reuse that provider, so a different iconAlignment passed then has no effect.
            if (!errorProviders.ContainsKey(control))
            {
                errorProvider = new ErrorProvider();
                errorProvider.ContainerControl = this;
                errorProvider.SetIconAlignment(control, iconAlignment);
                errorProviders.Add(control, errorProvider);
            }
            else
                errorProvider = errorProviders[control];

            errorProvider.SetError(control, message);
        }

        /// <summary>
        /// The base returns false, so a panel that does not override this is never reported as
        /// valid.
        /// </summary>
        internal virtual bool IsValid()
        {
            return false;
        }

        internal virtual void CollectData()
        {
        }

        internal virtual void PropagateData()
        {
        }
    }
}
