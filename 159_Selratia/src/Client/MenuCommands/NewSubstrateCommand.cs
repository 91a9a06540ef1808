/*
 * Opens a newly created substrate in the standard editor, for users who hold SubstrateW. Init sets
 * IsVisible from that permission, and Execute tests it again on the current principal before
 * creating anything. Execute takes a fresh ISubstrate from
 * ColibriBusinessObjectFactory.CreateSubstrate, wraps it in StandardData and shows a modeless
 * StandardDefForm that forces a target folder choice.
 */
using System;
using Selratia.EditSample;
using Selratia.EditSample.Model;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;
using Selratia.Biz.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// NewSubstrateCommand:
	/// </summary>
	public class NewSubstrateCommand : AbstractCommand
	{
		/// <summary>
		/// Null when ServiceLocator.ObjectFactory was null at type initialisation, and it stays
		/// null because it is static readonly; Init checks it before logging.
		/// </summary>
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		///<summary>
		/// Constructor
		///</summary>
		///<param name="state"></param>
		///<param name="key"></param>
		public NewSubstrateCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{
		}

		#region Methods
		/// <summary>
		/// Needs ObjectFactory to be set, since Create is called on it directly.
		/// </summary>
		public override void Init()
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.SubstrateW );
			if ( Log != null )
				Log.Debug( "NewSubstrateCommand.IsVisible = " + this.IsVisible.ToString() );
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

			if (!userprincipal.HasColibriPermission( Permissions.Permission.SubstrateW))
			{
				// Exit
				return;
			}

			try
			{
				StandardDefForm standardUi = new StandardDefForm();
				standardUi.ForceSelectTargetFolder = Domain.Constants.TRI_STATE_BOOL.TRUE;

				// Unlike the standard commands, there is no clone and no change of status or
				// sample type: the object from the factory goes straight into the editor.
				ISubstrate substrate = ColibriBusinessObjectFactory.CreateSubstrate();

				// StandardData accepts the ISubstrate here, so the same editor form serves
				// substrates as well as standards.
				standardUi.StandardData = new StandardData( substrate );
				// Only true changes ShowInTaskbar; false leaves the form's default.
				if (showInTaskbar) standardUi.ShowInTaskbar = true;

				standardUi.Show();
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
