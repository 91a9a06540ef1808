/*
 * Opens a configuration form for a new standard report template, seeded from the default
 * standard's report settings. Init shows the command, and Execute proceeds, only when the user
 * holds both ReportTemplateEdit and StandardReport. Execute fetches the default standard from
 * ColibriBusinessObjectFactory, clones its StandardReportSettingsImpl and wraps the clone for
 * StandardReportConfigurationForm, which opens modeless.
 */
using System;
using Selratia.Framework;
using System.Windows.Forms;
using System.ComponentModel;
using Selratia.Report;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// NewStandardReportTemplateCommand x.
	/// </summary>
	public class NewStandardReportTemplateCommand : AbstractCommand
	{

		// Colibri Logger instance. If not debugging, just keep it this way.
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		public NewStandardReportTemplateCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{ }

		#region Methods

		public override void Init()
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			// Both permissions must hold; holding ReportTemplateEdit alone leaves IsVisible false.
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit ) &&
				userprincipal.HasColibriPermission( Permissions.Permission.StandardReport );

			if ( Log != null )
				Log.Debug( "NewStandardReportTemplateCommand.IsVisible = " + this.IsVisible.ToString() );
		}

		/// <summary>
		/// Empty body; the work is in the args overload.
		/// </summary>
		public override void Execute
			(
			ControllerBase controller ,
			BackgroundWorker worker
			)
		{}

		public void Execute( Microsoft.ApplicationBlocks.UIProcess.TaskArgumentsHolder args, bool showInTaskbar = false )
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			// The same condition as Init, negated: if either permission is missing, the method
			// returns.
			if (!userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit ) ||
				!userprincipal.HasColibriPermission( Permissions.Permission.StandardReport ) )
			{
				// Exit
				return;
			}

			try
			{
				// The cast to SampleImpl throws InvalidCastException if the factory returns
				// another type, and the catch shows that as a fatal error.
				var standard = ( SampleImpl ) BusinessObject.ColibriBusinessObjectFactory.GetDefaultStandard();
				// If StandardReportSettingsImpl is not a ReportSettingsImpl, `as` gives null and
				// Clone throws NullReferenceException, which is also caught below. The form gets
				// the clone rather than the standard's own settings object.
				var settings = (standard.StandardReportSettingsImpl as ReportSettingsImpl).Clone();
				var frmSrsettings = new StandardReportConfigurationForm( new StandardReportSettingsImpl( settings ));
				// A false argument leaves the form's default ShowInTaskbar unchanged.
				if (showInTaskbar) frmSrsettings.ShowInTaskbar = true;
				frmSrsettings.Show();
			}
			catch
			(Exception ex)
			{
				// Error Message box is shown
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError( ex );
			}
		}

		#endregion //Methods
	}

}
