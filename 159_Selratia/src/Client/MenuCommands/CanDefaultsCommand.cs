/*
 * Lets a user holding CanW edit the local can defaults. Init sets both enabled state and
 * visibility from that permission. The TaskArgumentsHolder overload rechecks it, loads the local
 * defaults through a new Cans instance and hands them to CanDefaultsController. When
 * EditDefaultsCan returns true, it saves them through that same instance and stamps
 * DispenserUI.LastConfigChangeDateTime. No exception is caught in this command, so failures reach
 * the caller.
 */
using System;
using System.ComponentModel;

using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessLayer;
using Selratia.Data.Tinting;
using Selratia.DataBrowser;
using Selratia.Dispenser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;


namespace Selratia.Client.MenuCommands
{
	public class CanDefaultsCommand : AbstractCommand
	{
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		/// <summary>
		/// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
		/// no state change events.
		/// </summary>
		public CanDefaultsCommand() : this(null, null)
		{
		}

		public CanDefaultsCommand(State state, string key)
			: base(state, key)
		{
		}

		public static bool Offline()
		{
			return !SelratiaPersistenceManager.IsInitialized;
		}

		public override void Init()
		{
			var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

			IsEnabled = principal.HasColibriPermission(Permission.CanW);
			IsVisible = principal.HasColibriPermission(Permission.CanW);
   			Log?.DebugFormat("CanDefaultsCommand.IsVisible = {0}", IsVisible);
        }

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
		}

		public void Execute(TaskArgumentsHolder args)
		{
			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CanW))
				return;

            CanDefaultsController editor = new CanDefaultsController();
			Cans cansDispensers = new Cans();
			// Null means there are no local defaults to edit, and the method ends without opening
			// the editor.
			var cand =  cansDispensers.LocalCanDefaults;
			if (cand != null)
				if (editor.EditDefaultsCan(cand))
				{
					// Saved through the same Cans instance that supplied the defaults; the save
					// and the timestamp happen only when EditDefaultsCan returns true.
					cansDispensers.SaveLocalCanDefaults();
					DispenserUI.LastConfigChangeDateTime = DateTime.Now;
				}
		}
	}
}
