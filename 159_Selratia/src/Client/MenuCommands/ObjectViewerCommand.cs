/*
 * Opens an object viewer for users who hold ObjectViewer3D. Init sets IsVisible from that
 * permission. Execute repeats the check on the current principal, then asks
 * SelratiaInstanceFactory for a new viewer instance and shows it. Any exception while creating or
 * showing the viewer is reported through MessageBoxHelper.FatalError rather than thrown.
 */
using System;
using Selratia.Framework;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.DataLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Ui.Message.Windows;
using Selratia.Framework.Windows;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Factory;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// ObjectViewerCommand: 
	/// </summary>
	public class ObjectViewerCommand : AbstractCommand
	{
		/// <summary>
		/// Left null if ObjectFactory is null when the type initialises; the guard in Init covers
		/// that case.
		/// </summary>
		static readonly Framework.Interfaces.IColibriLogger Log = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>();
		///<summary>
		/// Constructor
		///</summary>
		///<param name="state"></param>
		///<param name="key"></param>
		public ObjectViewerCommand( Microsoft.ApplicationBlocks.UIProcess.State state , string key )
			: base( state , key )
		{
		}

		#region Methods
		/// <summary>
		/// ObjectFactory must be set here, because Create is called on it without a null check.
		/// </summary>
		public override void Init()
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			this.IsVisible = userprincipal.HasColibriPermission( Permissions.Permission.ObjectViewer3D );
			if ( Log != null )
				Log.Debug( "ObjectViewerCommand.IsVisible = " + this.IsVisible.ToString() );
		}

		/// <summary>
		/// Empty body; see the args overload.
		/// </summary>
		public override void Execute
			(
			ControllerBase controller ,
			BackgroundWorker worker
			)
		{}

		/// <summary>
		/// Takes no showInTaskbar parameter, so the viewer keeps its own taskbar setting, and args
		/// is not read.
		/// </summary>
		public void Execute( Microsoft.ApplicationBlocks.UIProcess.TaskArgumentsHolder args)
		{
			var userprincipal = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
			if (!userprincipal.HasColibriPermission( Permissions.Permission.ObjectViewer3D))
			{
				// Exit
				return;
			}
			try
			{
				// Show is modeless, so the method returns as soon as the viewer window opens.
				SelratiaInstanceFactory.CreateInstanceObjectViewer().Show();
			}
			catch
			(Exception ex)
			{
				// Only failures in creation and Show arrive here; errors raised later in the
				// viewer's own handlers do not pass through this catch.
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError( ex );
			}
		}
		#endregion //Methods
	}
}
