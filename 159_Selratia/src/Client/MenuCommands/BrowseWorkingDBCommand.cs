/*
 * Opens the working database browser for users holding BrowseWorkingDbAllowed. Init sets menu
 * visibility from the permission and logs it. The TaskArgumentsHolder overload rechecks it, passes
 * the arguments to BrowserForm.Initialize and shows the form modelessly, so each call opens
 * another browser window.
 */
using System;
using System.ComponentModel;

using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using Selratia.DataBrowser;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;


namespace Selratia.Client.MenuCommands
{
	public class BrowseWorkingDBCommand : AbstractCommand
	{
		/// <summary>
		/// Created through a null-conditional call, so it stays null if no object factory exists
		/// when the type is initialized; every use goes through Log?.
		/// </summary>
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		public BrowseWorkingDBCommand(State state, string key)
			: base(state, key)
		{
		}

		public override void Init()
		{
			IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BrowseWorkingDbAllowed);
			Log?.Debug("BrowseWorkingDBCommand.IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{

		}

   		public void Execute(TaskArgumentsHolder args)
		{
			// Visibility alone does not block a direct call, so the permission is tested again
			// before any form is built.
			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BrowseWorkingDbAllowed))
				return;

			try
			{
				BrowserForm frm = new BrowserForm();
				frm.Initialize(args);
				frm.Show();
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
    }
}
