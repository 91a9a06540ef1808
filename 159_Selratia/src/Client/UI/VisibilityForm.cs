/*
 * Presents one tab per navigation step, each holding a VisibilityControl for that step's
 * visibility settings. The constructor that takes a NavigationBarManager builds a control for
 * every navigation button and registers the button's visibility-controlled controls. It then loads
 * the control's state from the given DataTable and adds a tab only for enabled buttons. Afterwards
 * it selects the tab of the active button. Callers read the edited controls back through
 * VisibilityControls once the OK or Cancel button has set the dialog result.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Controls.UI;

using Selratia.RecipeCalculation.VisibilityPopups;
using System.Data;
using Selratia.Images;
using System.Linq;

namespace Selratia.Client.UI
{
	/// <summary>
	/// Summary description for VisibilityForm.
	/// </summary>
	public class VisibilityForm : RootForm2
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
		private DevExpress.XtraTab.XtraTabControl xtraTabControlVisibility;


		public VisibilityForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set in the parameterless constructor, which the navigation constructor chains to, so
			// both ways of building the form turn AutoDispose off.
			this.AutoDispose = false;

			Icon = ImageLoader.Instance.GetAdministrationIcon();
		}




		public VisibilityForm(NavigationBarManager barManager,DataTable visibility) : this()
		{
			foreach (NavigationBarButton button in barManager.NavigationBarButtons)
			{
                var visibilityControl = new VisibilityControl();
                // Name, always-visible flag and selector controls are all set before
                // ApplyDataTableToState runs for this control.
                visibilityControl.SetStepName(button.button.Name, button.button.Caption);
                visibilityControl.StepIsAlwaysVisible = button.IsAlwaysVisible();
                IList<Control> visibilitySelectorControls = button.navigationBarControl.VisibilityControlledControls;
                if (visibilitySelectorControls != null)
                {
                    foreach (Control control in visibilitySelectorControls)
                    {
                        visibilityControl.AddVisibilitySelectorControl(control);
                    }
                }
					
                visibilityControl.ApplyDataTableToState(visibility);

                // Controls for disabled buttons are built and filled but never added, so they get
                // no tab and are absent from VisibilityControls.
                if (button.button.Enabled)
                { 
                   AddVisibilityControl(visibilityControl);
                }
			}
            // If no enabled step matches the active button's name, SetActivePage finds nothing and
            // the tab control keeps its default selection.
            SetActivePage(barManager.ActiveButton.Name);
        }

		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public List<VisibilityControl> VisibilityControls
		{
			get
			{
				// Rebuilt on every read from the pages in tab order; AddVisibilityControl puts one
				// control on each page, so the page count fits as capacity.
				List<VisibilityControl> result = new List<VisibilityControl>(xtraTabControlVisibility.TabPages.Count);
				foreach (DevExpress.XtraTab.XtraTabPage page in xtraTabControlVisibility.TabPages)
				{
					foreach (Control control in page.Controls)
					{
						if (control is VisibilityControl visibilityControl)
						{
							result.Add(visibilityControl);
						}
					}
				}
				return result;
			}
			set
			{
				// Each assigned control gets a new tab appended after the existing pages, which
				// are not removed.
				foreach (VisibilityControl visibilityControl in value)
				{
					AddVisibilityControl(visibilityControl);
				}
			}
		}

		public void AddVisibilityControl(VisibilityControl visibilityControl)
		{
			DevExpress.XtraTab.XtraTabPage page = new DevExpress.XtraTab.XtraTabPage();
			// The tab caption comes from the control's Caption, and the control is docked to fill
			// the whole page.
			page.Text = visibilityControl.Caption;
			xtraTabControlVisibility.TabPages.Add(page);

			visibilityControl.Dock = DockStyle.Fill;
			page.Controls.Add(visibilityControl);
		}

		/// <summary>
		/// Matches on StepName, which the navigation constructor sets from the button's Name; the
		/// first match wins, and an unknown name leaves the selection unchanged.
		/// </summary>
		public void SetActivePage(string name)
        {
            foreach (DevExpress.XtraTab.XtraTabPage page in xtraTabControlVisibility.TabPages)
            {
                foreach (Control control in page.Controls)
                {
                    if (control is VisibilityControl visibilityControl)
                    {
                        if (visibilityControl.StepName == name)
                        {
                            xtraTabControlVisibility.SelectedTabPage = page;
                            return;
                        }
                    }
                }
            }
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilityForm));
			simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
			simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			xtraTabControlVisibility = new DevExpress.XtraTab.XtraTabControl();
			((System.ComponentModel.ISupportInitialize)(xtraTabControlVisibility)).BeginInit();
			SuspendLayout();
			// 
			// simpleButtonOk
			// 
			resources.ApplyResources(simpleButtonOk, "simpleButtonOk");
			simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			simpleButtonOk.Name = "simpleButtonOk";
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources(simpleButtonCancel, "simpleButtonCancel");
			simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			simpleButtonCancel.Name = "simpleButtonCancel";
			// 
			// xtraTabControlVisibility
			// 
			resources.ApplyResources(xtraTabControlVisibility, "xtraTabControlVisibility");
			xtraTabControlVisibility.Name = "xtraTabControlVisibility";
			// 
			// VisibilityForm
			// 
			AcceptButton = simpleButtonOk;
			Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			CancelButton = simpleButtonCancel;
			Controls.Add(xtraTabControlVisibility);
			Controls.Add(simpleButtonCancel);
			Controls.Add(simpleButtonOk);
			Name = "VisibilityForm";
			((System.ComponentModel.ISupportInitialize)(xtraTabControlVisibility)).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
