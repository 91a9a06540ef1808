/*
 * Starts the recipe calculation task from a default template, for users who hold
 * RecipeCalculationFromDefaultAllowed. Init sets IsVisible from that permission. Execute(args)
 * tests the same permission again on the current principal before doing anything, so it does not
 * depend on Init having run. On success it stores DEFAULT_COLORMATCH_TEMPLATE_OID as the
 * DataObject of the task arguments and hands those arguments to UIPManager to start the
 * "ColibriRecipeCalculationTask" user-controls task.
 */
using System;
using Selratia.Framework;
using System.Windows.Forms;
using System.ComponentModel;
using Selratia.Biz.Interfaces;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// NewRecipeFromDefaultCommand x.
	/// </summary>
	public class NewRecipeFromDefaultCommand : AbstractCommand
	{

		// Colibri Logger instance. If not debugging, just keep it this way.
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		#region Constructor
		public NewRecipeFromDefaultCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{ }

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// Requires ServiceLocator.ObjectFactory to be set, because Create is called on it here
		/// with no null check, unlike in the Log initializer.
		/// </summary>
		public override void Init()
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.RecipeCalculationFromDefaultAllowed );

			// Log is null when ObjectFactory was null at type initialisation, and since it is
			// static readonly it stays null, so each log call is guarded.
			if ( Log != null )
				Log.Debug( "NewRecipeFromDefaultCommand.IsVisible = " + this.IsVisible.ToString() );
		}

		/// <summary>
		/// Empty body; the work is done by the overload that takes task arguments.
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
			// The principal is read at call time rather than trusting IsVisible. The DataObject
			// assignment after this check sits outside the try, so TaskArguments that are not a
			// TaskArgumentContainer throw InvalidCastException to the caller instead of reaching
			// the message box.
			if ( !userprincipal.HasColibriPermission( Permissions.Permission.RecipeCalculationFromDefaultAllowed ) )
			{
				// Exit
				return;
			}

			( ( TaskArgumentContainer ) args.TaskArguments ).DataObject = Domain.Constants.DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID;

			try
			{
				// The DataObject must be set before this call because the task receives the same
				// args; each call passes a newly generated sequential GUID as the task identifier.
				UIPManager.StartUserControlsTask( "ColibriRecipeCalculationTask" ,
										  Framework.SequentialGuids.SequentialGuidCreator.NewGuid() ,
										  args );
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
