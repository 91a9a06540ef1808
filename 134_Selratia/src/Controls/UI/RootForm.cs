using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Startup.Common.Abstractions;
using Selratia.Framework.Interfaces;

namespace Selratia.Controls.UI
{
	/// <summary>
	/// Base window of the task views: a skinned form that a UIP navigator shows as a view of its
	/// task. Like RootForm2 it restores its saved placement on load and show, saves it on closing,
	/// and disposes itself after closing unless AutoDispose is turned off.
	/// </summary>
	public class RootForm : DevExpress.XtraEditors.XtraForm, IView
	{
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger<RootForm>();
		private bool autoDispose;
		private DevExpress.XtraEditors.StyleController styleController1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Shared by every RootForm subclass; resolved by reflection once, on the first
		/// construction outside the designer. Stays null if the type or its properties cannot be
		/// found.
		/// </summary>
		private static object formKeeperSet = null;
		private bool ignorePreviousFormLocation;

		protected RootForm()
		{
			autoDispose = true;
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

		#region View of a UIP task

		/// <summary>The controller of the task this view belongs to.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControllerBase Controller { get; set; }

		/// <summary>The task's controller; subclasses hide it with their own controller type.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControllerBase TaskController => Controller;

		/// <summary>The name under which the task's navigation shows this view.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ViewName { get; set; }

		Control IView.ViewControl => this;

		/// <summary>Called once by the navigator after it made the view, before it shows it.</summary>
		public virtual void Initialize(TaskArgumentsHolder args, ViewSettings settings)
		{
			Args = args;
		}

		/// <summary>The task arguments the navigator handed over in Initialize (null before).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TaskArgumentsHolder Args { get; private set; }

		/// <summary>The navigator enables the view it shows and disables the one it leaves.</summary>
		public virtual void Enable(bool enabled)
		{
			Enabled = enabled;
		}

		#endregion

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

		/// <summary>
		/// Calls the public method <paramref name="methodName"/> of <paramref name="target"/> on
		/// this window's thread (callers may run on a driver's or worker's thread) and returns its
		/// result.
		/// </summary>
		public object InvokeInMainThread(object target, string methodName, params object[] args)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			if (method == null)
			{
				throw new MissingMethodException(target.GetType().FullName, methodName);
			}

			Func<object> call = () => method.Invoke(method.IsStatic ? null : target, args);
			return this.InvokeRequired ? this.Invoke(call) : call();
		}

		private void RootForm_Load(object sender, EventArgs e)
		{
			Log?.DebugFormat("RootForm_Load {0}", GetType().Name);

			if (!DesignMode)
			{	InvokeFormKeeperSet(0);	}

			RootFormHelper.AddToSystemMenu(this);
			RootFormHelper.PatchRadioGroups(this);

			IAppType appType = ServiceLocator.ObjectFactory.Create<IAppType>();
			// Only non-modal windows get a taskbar button, so modal dialogs stay grouped with
			// their owner.
			if (appType != null && appType.IsColibri && !this.Modal)
			{
				this.ShowInTaskbar = true;
			}
		}

		protected override void WndProc(ref Message msg)
		{
			if (!RootFormHelper.ProcessSystemMenuCommand(this, msg))
			{
				base.WndProc(ref msg);
			}
		}

		// Load is raised once per form, as Windows Forms raises it. Mono raises it again on every new
		// handle of the form, and the main window's Load (commands, startup connect, scheduler) then ran over and over.
		private bool loadRaised;

		protected override void OnLoad(EventArgs e)
		{
			if (loadRaised)
			{	return;	}
			loadRaised = true;
			base.OnLoad(e);
		}

		private void RootForm_Shown(object sender, EventArgs e)
		{
			if (DesignMode)
			{	return;}

			Log?.DebugFormat("RootForm_Shown {0}", GetType().Name);

			InvokeFormKeeperSet(1);
		}

		private void RootForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DesignMode)
			{	return;}

			Log?.DebugFormat("RootForm_Closing {0}", GetType().Name);

			InvokeFormKeeperSet(9);
		}

		/// <summary>
		/// Mode 0 and 1 restore placement, 9 saves it, and any other value does nothing. When
		/// IgnorePreviousFormLocation is set, both restore and save are skipped.
		/// </summary>
		private void InvokeFormKeeperSet(int mode)
		{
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
			this.styleController1 = new DevExpress.XtraEditors.StyleController(this.components);
			((System.ComponentModel.ISupportInitialize)(this.styleController1)).BeginInit();
			this.SuspendLayout();
			// 
			// $this
			// 
			this.Appearance.Options.UseBackColor = true;
			this.Name = "RootForm";
			((System.ComponentModel.ISupportInitialize)(this.styleController1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
