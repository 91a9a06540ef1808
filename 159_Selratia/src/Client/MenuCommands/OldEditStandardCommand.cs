/*
 * Opens EditCatalogForm for the Standard sample type, for users who hold AdminStandardAllowed.
 * Init sets IsVisible from that permission. Execute checks it again on the current principal,
 * creates the form, applies the optional taskbar flag and shows the form modeless. Errors during
 * construction or Show go to MessageBoxHelper.FatalError.
 */
using System;
using Selratia.Framework;
using System.Windows.Forms;
using System.ComponentModel;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Biz.Datasets;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.DataLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Factory;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// OldEditStandardCommand: shows EditCatalogForm
	/// </summary>
	public class OldEditStandardCommand : AbstractCommand
	{
		/// <summary>
		/// Null when ObjectFactory was null at type initialisation; each use is guarded.
		/// </summary>
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		public OldEditStandardCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{ }

		#region Methods
		/// <summary>
		/// Requires ObjectFactory to be set, because it is dereferenced directly.
		/// </summary>
		public override void Init()
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.AdminStandardAllowed );
			if ( Log != null )
				Log.Debug( "OldEditStandardCommand.IsVisible = " + this.IsVisible.ToString() );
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

		public void Execute( Microsoft.ApplicationBlocks.UIProcess.TaskArgumentsHolder args, bool showInTaskbar = false )
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			if ( !userprincipal.HasColibriPermission( Permissions.Permission.AdminStandardAllowed ) )
			{
				// Exit
				return;
			}

			try
			{
				// Typed as Form, since only ShowInTaskbar and Show are used afterwards.
				Form selectionForm = new EditCatalogForm( Domain.Constants.SAMPLE_TYPE.Standard );
				if ( showInTaskbar ) selectionForm.ShowInTaskbar = true;
				// Modeless: Execute returns while the form stays open, and no reference to it is
				// kept.
				selectionForm.Show();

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
