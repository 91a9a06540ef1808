/*
 * Base XtraForm that, outside the designer, restores each form's placement on Load and Shown and
 * saves it on FormClosing, using a helper object found by reflection. On close it hands focus back
 * to a parent, MDI parent, owner or the main form, and then disposes itself unless told not to.
 * The helper is looked up on first construction into a static field that every derived form
 * shares. System-menu handling, radio-group backgrounds and the skin rule for borders go through
 * RootFormHelper and GetAllowSkin.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Startup.Common.Abstractions;
using Selratia.Framework.Interfaces;

namespace Selratia.Controls.UI
{
	public class RootForm2 : DevExpress.XtraEditors.XtraForm
	{
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger<RootForm2>();
        private bool autoDispose;
		private DevExpress.XtraEditors.StyleController styleController1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Shared by all RootForm2 instances. It stays null when the type lookup fails; in that
		/// case each later constructor retries the lookup, and every save or restore call is
		/// skipped.
		/// </summary>
		private static object formKeeperSet = null;
		private bool ignorePreviousFormLocation;

		protected RootForm2()
		{
			autoDispose = true;
			// LicenseManager is checked because DesignMode is not yet set inside a constructor. In
			// the designer, no lookup, InitializeComponent or event wiring happens.
			if ((LicenseManager.UsageMode == LicenseUsageMode.Designtime) == false)
			{
				if (formKeeperSet == null)
				{
					lock (this.GetType())
					{
						if (formKeeperSet == null)
						{
							Type instanceType = Type.GetType("Selratia.BusinessObject.UIFormsBO,C15.Windows");
							if (instanceType != null)
							{
								// DefaultInstance is read as a static property (null target), and
								// the FormKeeperSet getter is invoked on that instance. A missing
								// property at either step leaves the result null.
								object instance = (instanceType.GetProperty("DefaultInstance"))?.GetValue(null, null);								
								formKeeperSet = (instanceType.GetProperty("FormKeeperSet")?.GetGetMethod())?.Invoke(instance, null);
							}
						}
					}
				}

				InitializeComponent();
				this.Load += new EventHandler(RootForm_Load);
				this.Shown += new EventHandler(RootForm_Shown);
				this.FormClosing += new FormClosingEventHandler(RootForm_Closing);
				this.FormClosed += new FormClosedEventHandler(RootForm_Closed);
			}
		}

		[
			Category("RootForm"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool AutoDispose
		{
			set
			{
				autoDispose = value;
			}
		}

		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IgnorePreviousFormLocation
		{
			set
			{
				ignorePreviousFormLocation = value;
			}
		}


		private void RootForm_Load(object sender, EventArgs e)
		{
            Log?.DebugFormat("RootForm_Load {0}", GetType().Name);

			if (!DesignMode)
			{	InvokeFormKeeperSet(0);	}

			RootFormHelper.AddToSystemMenu(this);
			RootFormHelper.PatchRadioGroups(this);

			IAppType appType = ServiceLocator.ObjectFactory.Create<IAppType>();
			// Only non-modal forms of a Colibri app get a taskbar button, and the factory result
			// may be null.
			if (appType != null && appType.IsColibri && !this.Modal)
			{
				this.ShowInTaskbar = true;
			}
		}

		protected override void WndProc(ref Message msg)
		{
			// The helper returns true only for the detach command, and that message then never
			// reaches base processing.
			if (!RootFormHelper.ProcessSystemMenuCommand(this, msg))
			{
				base.WndProc(ref msg);
			}
		}
  
		private void RootForm_Shown(object sender, EventArgs e)
		{
			if (DesignMode)
			{	return;}

            Log?.DebugFormat("RootForm_Shown {0}", GetType().Name);

			// Second restore pass, Restore(this, 1), runs once the form is visible; Load made the
			// first with 0.
			InvokeFormKeeperSet(1);
		}

		private void RootForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DesignMode)
			{	return;}

            Log?.DebugFormat("RootForm_Closing {0}", GetType().Name);

			InvokeFormKeeperSet(9);
		}

		private void InvokeFormKeeperSet(int mode)
		{
			// When set, neither restore nor save runs for this form.
			if (ignorePreviousFormLocation)
			{
                Log?.DebugFormat("InvokeFormKeeperSet -> IgnorePreviousFormLocation -> {0}", this.Location);
                return;
			}

			if (formKeeperSet == null)
			{	return;}

			Type type = formKeeperSet.GetType();
			switch (mode)
			{
				case 0:
					(type.GetMethod("Restore"))?.Invoke(formKeeperSet, new object[] { this, 0 });
					break;
				case 1:
					(type.GetMethod("Restore"))?.Invoke(formKeeperSet, new object[] { this, 1 });
					break;
				case 9:
					(type.GetMethod("Save"))?.Invoke(formKeeperSet, new object[] { this });
					break;

				default:
					break;
			}
		}

 
		private void RootForm_Closed(object sender, EventArgs e)
		{
            Log?.DebugFormat("RootForm_Closed {0}", GetType().Name);

			// Removing freshly created delegates works because delegate equality compares target
			// and method.
			this.Load -= new EventHandler(RootForm_Load);
			this.Shown -= new EventHandler(RootForm_Shown);
			this.FormClosing -= new FormClosingEventHandler(RootForm_Closing);
			this.FormClosed -= new FormClosedEventHandler(RootForm_Closed);

			if (this.ParentForm != null)
			{
				this.ParentForm.Activate();
			}
			else if (this.MdiParent != null)
			{
				this.MdiParent.Activate();
			}
			else if (this.Owner != null)
			{
				this.Owner.Activate();
			}
			else
			{
				RootFormHelper.CallSelratiaMainFormSetFocus();
			}

			// autoDispose starts true, so a caller that sets AutoDispose to false keeps the form
			// alive and must dispose it.
			if (this.autoDispose)
			{
				this.Dispose();
			}
		}

		protected Control FindFocus()
		{
			return RootFormHelper.FindFocus(Controls);
		}

		protected override bool GetAllowSkin()
		{
			if (DesignMode == false)
			{
				if (DevExpress.Skins.SkinManager.AllowFormSkins == true)
				{
					// Borderless forms, and forms with neither control box nor caption text, are
					// never skinned; any other form follows whether the default look and feel is a
					// skin.
					if (this.FormBorderStyle == FormBorderStyle.None)
					{
						return false;
					}
					else if (this.ControlBox == false && string.IsNullOrEmpty(this.Text) == true)
					{
						return false;
					}
					return (DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveStyle == ActiveLookAndFeelStyle.Skin);
				}
			}
			return false;
		}

		#region Component Designer generated code
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Controls.UI.RootForm2));
            this.styleController1 = new DevExpress.XtraEditors.StyleController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.styleController1)).BeginInit();
            this.SuspendLayout();
            // 
            // $this
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.Name = "RootForm2";
            ((System.ComponentModel.ISupportInitialize)(this.styleController1)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
