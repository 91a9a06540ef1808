/*
 * Opens an existing recipe report template, identified by a GUID, in
 * RecipeReportConfigurationForm. Execute reads the GUID from the DataObject of the task arguments,
 * loads the matching ReportSettingsDS through ReportSettingsDO, releases that data object and
 * shows the form modeless. Init ties both IsEnabled and IsVisible to ReportTemplateEdit, and
 * Execute repeats that check. There is no try/catch, so any exception from the cast, the load or
 * the form goes to the caller.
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
	/// OpenRecipeReportTemplateCommand: 
	/// </summary>
	public class OpenRecipeReportTemplateCommand : AbstractCommand
	{

		// Colibri Logger instance. If not debugging, just keep it this way.
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		#region Constructor
		/// <summary>
		/// The state and key pass straight to AbstractCommand.
		/// </summary>
		/// <summary>
		/// For a direct call (MainController news one per use): no state, no key, so it raises no state
		/// change events.
		/// </summary>
		public OpenRecipeReportTemplateCommand() : this( null , null )
		{ }
		/// <summary>
		/// Receives null for both arguments when reached through the parameterless constructor.
		/// </summary>
		public OpenRecipeReportTemplateCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{ }

		#endregion //Constructor
		#region Methods
		/// <summary>
		/// ObjectFactory must be non-null here; Create is called on it directly.
		/// </summary>
		public override void Init()
		{
			ClaimsPrincipal userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			this.IsEnabled = userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit );
			// The same permission drives both flags, so with ReportTemplateEdit missing the
			// command is both hidden and disabled.
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit );
			if ( Log != null )
				Log.Debug( "OpenRecipeReportTemplateCommand.IsVisible = " + this.IsVisible.ToString() );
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


			// Guid.Empty marks "nothing to open" and is also the value tested below.
			Guid settingsOid = Guid.Empty;
			// The cast to TaskArgumentContainer throws InvalidCastException for any other
			// TaskArguments type, and nothing here catches it.
			object dobj = ( ( TaskArgumentContainer ) args.TaskArguments ).DataObject;
			// Accepts only a boxed Guid; for example, a null DataObject or a string keeps
			// settingsOid at Guid.Empty, and no form opens.
			if ( dobj is Guid ) settingsOid = ( Guid ) dobj;
			// A DataObject holding Guid.Empty itself is treated the same as a missing value.
			if ( settingsOid != Guid.Empty )
			{
				ReportSettingsDS reportSettingsDS = new ReportSettingsDS();
				ReportSettingsDO dal = new ReportSettingsDO();
				// The dataset returned by the data object replaces the empty one passed in.
				reportSettingsDS = dal.GetReportSettingsByReportSettings( reportSettingsDS , settingsOid );
				// Released straight after loading, so the form depends only on the dataset.
				dal.Dispose();

				// Despite the variable name, this is the recipe form, wrapped as
				// RecipeReportSettingsImpl from the loaded dataset.
				RecipeReportConfigurationForm jobForm = new RecipeReportConfigurationForm( new RecipeReportSettingsImpl( reportSettingsDS ) );
				// Modeless; Execute returns while the form stays open.
				jobForm.Show();
			}
		}
		#endregion //Methods
	}

}
