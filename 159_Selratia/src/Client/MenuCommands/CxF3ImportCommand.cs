/*
 * Opens the CxF3 import form for users holding Cxf3ImportAllowed. Init sets menu visibility from
 * that permission and logs it. The TaskArgumentsHolder overload rechecks the permission, because
 * visibility alone does not block a direct call, and then shows a new CxF3ImportForm modelessly.
 * The arguments are not passed to the form, and any exception is reported through
 * MessageBoxHelper's fatal error box.
 */
using System;
using System.ComponentModel;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataImport.CxF3Converter;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class CxF3ImportCommand : AbstractCommand
	{
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		public CxF3ImportCommand(State state, string key)
			: base(state, key)
		{
		}

		public override void Init()
		{
			IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.Cxf3ImportAllowed);
			Log?.Debug("CxF3ImportCommand.IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
		}

		public void Execute(TaskArgumentsHolder args)
		{
			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.Cxf3ImportAllowed))
				return;

			try
			{
				CxF3ImportForm frm = new CxF3ImportForm();
				frm.Show();
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}		
	}
}
