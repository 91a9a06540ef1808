/*
 * Opens the catalog editor for catalog shades as a non-modal form for users with the catalog admin
 * permission. Init sets menu visibility from that permission, and Execute checks it again before
 * building the form. The task arguments passed to Execute are not read.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
	public class EditCatalogCommand : AbstractCommand
	{
		public EditCatalogCommand(State state, string key) : base(state, key)
		{

		}

		public override void Init()
		{
			// The menu entry depends on the catalog admin permission alone.
			IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminCatalogAllowed);
            Log?.Debug(nameof(EditCatalogCommand) + @".IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{

		}

		public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
		{
			// A direct call without the permission returns silently and opens no form.
			if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminCatalogAllowed))
			{
				return;
			}
			try
			{
				// The sample type argument fixes this editor instance to catalog shade entries.
				EditCatalogForm catalogForm = new EditCatalogForm(SAMPLE_TYPE.CatalogShade);
				if (showInTaskbar)
				{
					catalogForm.ShowInTaskbar = true;
				}
				// The form is shown non-modally. The catch below covers only building and showing
				// it, not errors raised later while it is open.
				catalogForm.Show();
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
		readonly static IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
	}
}
