/*
 * Opens an existing standard report template, identified by a GUID, in
 * StandardReportConfigurationForm. Execute reads that GUID from the DataObject of the task
 * arguments, loads the ReportSettingsDS for it with ReportSettingsDO, disposes the data object and
 * shows the form modeless. IsEnabled and IsVisible follow ReportTemplateEdit, and Execute checks
 * that permission again. No exception handling is done here, so failures propagate to the caller.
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
using Selratia.Ui.Message.Windows;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Abstractions.Factory;
using System.Security.Claims;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// OpenStandardReportTemplateCommand: 
	/// </summary>
	public class OpenStandardReportTemplateCommand : AbstractCommand
	{
		/// <summary>
		/// Null when ObjectFactory was null at type initialisation; Init guards its log call.
		/// </summary>
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		#region Constructor
		/// <summary>
		/// For a direct call (MainController news one per use): no state, no key, so it raises no state
		/// change events.
		/// </summary>
		public OpenStandardReportTemplateCommand() : this( null , null )
		{ }
		/// <summary>
		/// The parameterless constructor reaches here with null state and key.
		/// </summary>
		public OpenStandardReportTemplateCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{ }
		#endregion //Constructor
		#region Methods
		public override void Init()
		{
			ClaimsPrincipal userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			// Both flags follow one permission, so without ReportTemplateEdit the command is
			// hidden and disabled together.
			this.IsEnabled = userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit );
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit );
			if ( Log != null )
				Log.Debug( "OpenStandardReportTemplateCommand.IsVisible = " + this.IsVisible.ToString() );
		}

		/// <summary>
		/// Empty body; the args overload does the work.
		/// </summary>
		public override void Execute
			(
			ControllerBase controller ,
			BackgroundWorker worker
			)
		{}

		public void Execute( Microsoft.ApplicationBlocks.UIProcess.TaskArgumentsHolder args)
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			if (!userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit))
			{
				// Exit
				return;
			}
			
			// Guid.Empty is the "no template" value that the test below relies on.
			Guid settingsOid = Guid.Empty;
			// An args whose TaskArguments are not a TaskArgumentContainer makes this cast throw,
			// uncaught.
			object dobj = ( ( TaskArgumentContainer ) args.TaskArguments ).DataObject;
			// Only a boxed Guid is used; any other DataObject, including null, leaves settingsOid
			// empty, and the method ends without a form.
			if ( dobj is Guid ) settingsOid = ( Guid ) dobj;
			if ( settingsOid != Guid.Empty )
			{
				ReportSettingsDS reportSettingsDS = new ReportSettingsDS();
				ReportSettingsDO dal = new ReportSettingsDO();
				// The dataset passed in is replaced by the one the data object returns.
				reportSettingsDS = dal.GetReportSettingsByReportSettings( reportSettingsDS , settingsOid );
				// Disposed right after loading, before the form is created.
				dal.Dispose();

				// Wraps the loaded dataset as StandardReportSettingsImpl for the standard report
				// form.
				StandardReportConfigurationForm jobForm = new StandardReportConfigurationForm( new StandardReportSettingsImpl( reportSettingsDS ) );
				// Modeless; no reference to the form is kept.
				jobForm.Show();
			}
		}
		#endregion //Methods
	}
}
