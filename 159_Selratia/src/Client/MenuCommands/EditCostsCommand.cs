/*
 * Opens the price list editor in a cost-only setup for users with the edit-costs permission.
 * Execute checks the permission, builds PriceListEditForm, turns costs on and tint strengths off,
 * applies the optional taskbar flag and shows the form without blocking. The task arguments are
 * not read.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Client.UI;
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
	public class EditCostsCommand : AbstractCommand
	{
		public EditCostsCommand(State state, string key) : base(state, key)
		{

		}

		public override void Init()
		{
			// Visibility depends on the edit-costs permission alone.
			IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditCostsAllowed);
            Log?.Debug(nameof(EditCostsCommand) + @".IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {

        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
		{
			// The permission is checked again for direct callers. Without it, the method returns
			// with no message.
			if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditCostsAllowed))
			{
				return;
			}
			try
			{
				PriceListEditForm editForm = new PriceListEditForm();
				// These two flags choose what the price list form displays: costs are shown and
				// tint strengths are hidden. Both are set before Show.
				editForm.ShowCosts = true;
				editForm.ShowTintStrengths = false;
				if (showInTaskbar)
				{
					editForm.ShowInTaskbar = true;
				}
				// The form is shown non-modally, so the catch covers only its construction and
				// opening.
				editForm.Show();
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
		readonly static IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
	}
}
