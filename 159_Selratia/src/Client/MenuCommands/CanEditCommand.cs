/*
 * Edits one existing can for users holding CanW. The can arrives either as a Guid in the task
 * arguments or from a CanSelector dialog, and only its OID is carried forward. The row actually
 * edited is looked up again in a fresh Cans collection and merged with the local can defaults.
 * When CanEditController accepts the edit, the configuration and data binders are saved and the
 * change time is stamped. One CtrlDataBrowser serves both selector and editor.
 */
using System;
using static Selratia.Biz.Datasets.TintingDS;
using System.ComponentModel;

using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using Selratia.Data.Tinting;
using Selratia.DataBrowser;
using Selratia.Dispenser;
using Selratia.Biz.Datasets;
using Selratia.Dispenser.UI;
using Selratia.Biz.Interfaces;
using Selratia.Framework;
using Selratia.BusinessLayer;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
	public class CanEditCommand : AbstractCommand
	{
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		/// <summary>
		/// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
		/// no state change events.
		/// </summary>
		public CanEditCommand() : this(null, null)
		{
		}

		public CanEditCommand(State state, string key)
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
			Log?.DebugFormat("CanEditCommand.IsVisible = {0}", IsVisible);
        }

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
		}

		public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
		{
			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CanW))
				return;

            Guid canDataOid = Guid.Empty;
			// Throws InvalidCastException if TaskArguments is not a TaskArgumentContainer; the
			// DataObject type decides between a preselected can and the selector.
			object taskArgs = ((TaskArgumentContainer)args.TaskArguments).DataObject;

			CanDataRow toEditCan = null;

			CtrlDataBrowser dataBrowser = new CtrlDataBrowser();

			if (taskArgs is Guid)
			{
				canDataOid = (Guid)taskArgs;
				Log?.Info("preselected can: " + canDataOid );
			}
			else
			{
				// show selector to get the can to be edited
				CanSelector selector = new CanSelector(dataBrowser);

				if (showInTaskbar) selector.ShowInTaskbar = showInTaskbar;

				// Cancel leaves canDataOid at Guid.Empty, so the edit block below is skipped.
				if (selector.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
				{
					Guid folderGuid = selector.FolderGuid;
					string folderPath = selector.FolderName;

					if (string.IsNullOrEmpty(folderPath))
						folderPath = "<NONE>";

					toEditCan = selector.CanDataRow;

					Log?.Info("selected folder: " + folderGuid + " " + folderPath);
					Log?.Info("selected can: " + toEditCan);

					if (toEditCan != null)
					{
						canDataOid = toEditCan.CanData_OID;
						Log?.Info("selected can: " + toEditCan.Name + " " + canDataOid);
					}
				}
				selector.Dispose();
			}

			// Guid.Empty means no can was chosen, either through cancel or because the selector
			// returned no row.
			if (canDataOid != Guid.Empty)
			{
				CanEditController editor = new CanEditController();
				editor.DataBrowser = dataBrowser;
				Cans cansDispensers = new Cans();

				// The row is replaced by the matching row of this Cans instance, which also saves
				// it. If no OID matches, a preselected Guid leaves toEditCan null and nothing is
				// edited, while a selector row is edited as it is, without merged defaults.
				foreach (CanDataRow canRow in cansDispensers.AllCans)
				{
					if (canDataOid == canRow.CanData_OID)
					{
						toEditCan = canRow;
						cansDispensers.MergeLocalCanDefaultsIntoCan(toEditCan);
						break;
					}
				}

				if (toEditCan != null)
				{
					if (editor.EditCan(toEditCan, null))
					{
						// The configuration is saved before the binders, which are keyed by
						// canDataOid and taken from the editor.
						cansDispensers.SaveCanConfig();
						cansDispensers.SaveCanDataBinders(canDataOid, editor.CanDataBinders);
						DispenserUI.LastConfigChangeDateTime = DateTime.Now;
					}
				}
			}
			// Reached on every path that does not throw, including cancel.
			dataBrowser.Dispose();
		}
	}
}
