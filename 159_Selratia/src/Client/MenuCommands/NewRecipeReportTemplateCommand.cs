/*
 * Opens a configuration form for a new recipe report template, seeded from the recipe report
 * settings of the result built from DEFAULT_COLORMATCH_TEMPLATE_OID. Init and Execute both require
 * ReportTemplateEdit and RecipeReport together: Init's && and Execute's negated || are the same
 * test, so a user with only one of the two sees no command and gets nothing from Execute. The form
 * opens modeless and Execute returns at once.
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
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// NewRecipeReportTemplateCommand x.
	/// </summary>
	public class NewRecipeReportTemplateCommand : AbstractCommand
	{

		// Colibri Logger instance. If not debugging, just keep it this way.
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		#region Constructor
		public NewRecipeReportTemplateCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{ }

		#endregion //Constructor

		#region Methods

		public override void Init()
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			// Both permissions must hold; for example, ReportTemplateEdit true and RecipeReport
			// false gives IsVisible false.
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.ReportTemplateEdit ) &&
				userprincipal.HasColibriPermission( Permissions.Permission.RecipeReport );

			if ( Log != null )
				Log.Debug( "NewRecipeReportTemplateCommand.IsVisible = " + this.IsVisible.ToString() );
		}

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
				!userprincipal.HasColibriPermission( Permissions.Permission.RecipeReport ) )
			{
				// Exit
				return;
			}

			try
			{
				// If RecipeReportSettingsImpl is not a ReportSettingsImpl, `as` yields null and
				// Clone throws NullReferenceException, which the catch turns into a fatal error
				// box. The form receives the clone, not the result's own settings object.
				var settings = ( new ResultImpl( Domain.Constants.DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID ).RecipeReportSettingsImpl as ReportSettingsImpl ).Clone();
				var frmRrsettings = new RecipeReportConfigurationForm( new RecipeReportSettingsImpl( settings ) );
				// Only a true argument changes the form; false leaves the form's own ShowInTaskbar
				// default as it is.
				if ( showInTaskbar ) frmRrsettings.ShowInTaskbar = true;
				// Show is modeless, so exceptions raised later inside the form's handlers are not
				// caught by this try.
				frmRrsettings.Show();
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
