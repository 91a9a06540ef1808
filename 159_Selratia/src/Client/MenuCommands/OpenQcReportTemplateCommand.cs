/*
 * Opens an existing QC report template, identified by a GUID, in JobReportConfigurationForm.
 * Execute takes the GUID from the DataObject of the task arguments, loads the matching
 * ReportSettingsDS through ReportSettingsDO, disposes that data object and shows the form
 * modeless. A parameterless constructor allows direct construction with null state and key. Unlike
 * most commands here, Execute has no try/catch, so load and form errors reach the caller.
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
	/// OpenQcReportTemplateCommand: 
	/// </summary>
	public class OpenQcReportTemplateCommand : AbstractCommand
	{
		/// <summary>
		/// Null when ObjectFactory is null at type initialisation; Init guards its Debug call.
		/// </summary>
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		///<summary>
		/// Constructor
		///</summary>
		///<param name="state"></param>
		///<param name="key"></param>
		/// <summary>
		/// For a direct call (MainController news one per use): no state, no key, so it raises no state
		/// change events.
		/// </summary>
		public OpenQcReportTemplateCommand() : this( null , null )
		{ }
		/// <summary>
		/// The parameterless constructor forwards here with null for both arguments.
		/// </summary>
		public OpenQcReportTemplateCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{
		}
		#region Methods
		public override void Init()
		{
			ClaimsPrincipal userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			// IsEnabled and IsVisible come from the same permission, so the command is either
			// shown and usable or neither; the permission is evaluated twice.
			this.IsEnabled = userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit );
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit );
			if ( Log != null )
				Log.Debug( "OpenQcReportTemplateCommand.IsVisible = " + this.IsVisible.ToString() );
		}
		public override void Execute
			(
			ControllerBase controller ,
			BackgroundWorker worker
			)
		{}
		/// <summary>
		/// Execute gates on ReportTemplateEdit.
		/// </summary>
		public void Execute( Microsoft.ApplicationBlocks.UIProcess.TaskArgumentsHolder args)
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			if (!userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit))
			{
				// Exit
				return;
			}

			// Guid.Empty stands for "no template": it is the starting value, and the value that
			// stops the method below.
			Guid settingsOid = Guid.Empty;
			// Throws InvalidCastException if TaskArguments is not a TaskArgumentContainer, and
			// NullReferenceException if args is null; neither is caught here.
			object dobj = ( ( TaskArgumentContainer ) args.TaskArguments ).DataObject;
			// Only a boxed Guid is accepted. Null, or any other type such as a GUID held as a
			// string, leaves settingsOid empty, and the method returns without opening a form.
			if ( dobj is Guid ) settingsOid = ( Guid ) dobj;
			if ( settingsOid != Guid.Empty )
			{
				ReportSettingsDS reportSettingsDS = new ReportSettingsDS();
				ReportSettingsDO dal = new ReportSettingsDO();
				// The returned dataset replaces the empty one passed in, so the form is built from
				// whatever the data object returns.
				reportSettingsDS = dal.GetReportSettingsByReportSettings( reportSettingsDS , settingsOid );
				// Disposed as soon as the load returns, before the form is built, so the form
				// works only from the dataset.
				dal.Dispose();

				// The settings are wrapped as JobReportSettingsImpl; the form is modeless and is
				// not kept in any field.
				JobReportConfigurationForm jobForm = new JobReportConfigurationForm( new JobReportSettingsImpl( reportSettingsDS ) );
				jobForm.Show();
			}
		}
		#endregion //Methods
	}
}
