/*
 * Creates a new can for users holding CanW. Depending on the DataObject in the task arguments, it
 * starts blank in a folder or as a copy of an existing can. The new row starts from fixed and
 * local defaults, is overwritten from the source when copying, and goes to CanEditController in
 * save-as mode with copied data binders. If the edit is accepted, a CanSelector picks the final
 * name and folder, and only then are configuration and binders saved and the change time stamped.
 */
using System;
using static Selratia.Biz.Datasets.TintingDS;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Data.Tinting;
using Selratia.DataBrowser;
using Selratia.Dispenser;
using Selratia.Dispenser.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;


namespace Selratia.Client.MenuCommands
{
	public class CanNewCommand : AbstractCommand
	{
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		/// <summary>
		/// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
		/// no state change events.
		/// </summary>
		public CanNewCommand() : this(null, null)
		{
		}

		public CanNewCommand(State state, string key)
			: base(state, key)
		{
		}

		public override void Init()
		{
			var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

			IsEnabled = principal.HasColibriPermission(Permission.CanW);
			IsVisible = principal.HasColibriPermission(Permission.CanW);
			Log?.DebugFormat("CanNewCommand.IsVisible = {0}", IsVisible);
        }

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
		}

		public void Execute(TaskArgumentsHolder args)
		{
			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CanW))
				return;

            Guid canDataOid = Guid.Empty;
			string canDataOidText = "";

			// For a FolderRow, canDataOid holds the folder's Folder_OID and canDataOidText its
			// name, which become the new can's default folder.
			if (((TaskArgumentContainer)args.TaskArguments).DataObject is FolderDS.FolderRow)
			{
				canDataOid = ((FolderDS.FolderRow)((TaskArgumentContainer)args.TaskArguments).DataObject).Folder_OID;
				canDataOidText = ((FolderDS.FolderRow)((TaskArgumentContainer)args.TaskArguments).DataObject).Name;
			}

			// create a new can
			Cans cansDispensers = new Cans();

			// The new row is created against this instance's AllCans, and the same instance saves
			// it at the end.
			CanDataRow newcan = cansDispensers.AddFixDefaultDataCan(cansDispensers.AllCans);
			cansDispensers.CopyLocalCanDefaultsIntoCan(newcan);
			newcan.DefaultFolder_OID = canDataOid;
			newcan.DefaultFolderName = canDataOidText;
			newcan.SetResult_OIDNull();

			if (((TaskArgumentContainer)args.TaskArguments).DataObject is CanDataRow)
			{
				CanDataRow fromCan = (CanDataRow)((TaskArgumentContainer)args.TaskArguments).DataObject;

				// The argument row is swapped for the matching row of this Cans instance when one
				// exists; otherwise the argument row itself is the copy source.
				foreach (CanDataRow canRow in cansDispensers.AllCans)
					if (fromCan.CanData_OID == canRow.CanData_OID)
					{
						fromCan = canRow;
						break;
					}

				DataSetHelper.CopyTo(fromCan, newcan, true);

				string copyOfPrefix = Literals.Instance["COPY_OF_PREFIX"];
				string copyOfSuffix = Literals.Instance["COPY_OF_SUFFIX"];
				// With prefix P and suffix S from Literals, copying a can named Base yields P +
				// Base + S.
				newcan.Name = copyOfPrefix + fromCan.Name + copyOfSuffix;
			}

			// Runs after the copy, so an empty folder, whether from a missing FolderRow or from
			// the source can, is stored as null rather than Guid.Empty.
			if (newcan.IsDefaultFolder_OIDNull() || newcan.DefaultFolder_OID == Guid.Empty)
				newcan.SetDefaultFolder_OIDNull();

			CanEditController editor = new CanEditController();
			CtrlDataBrowser dataBrowser = new CtrlDataBrowser();

			editor.DataBrowser = dataBrowser;
			editor.InSaveAsMode = true;

			List<CanData_Binder> _canDataBinders = new List<CanData_Binder>();

			if (((TaskArgumentContainer)args.TaskArguments).DataObject is CanDataRow)
			{
				// The source can's binders are loaded from the repository by its OID.
				_canDataBinders = ServiceLocator.ObjectFactory.Create<ICanDataRepository>()
					.GetSingle(((CanDataRow)((TaskArgumentContainer)args.TaskArguments).DataObject).CanData_OID, CancellationToken.None).CanDataBinder.ToList();

				// Each binder gets a fresh sequential OID and is pointed at the new can, so no
				// copied binder keeps the source's OIDs.
				foreach (CanData_Binder binder in _canDataBinders)
				{
					binder.Oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
					binder.CanDataOid = newcan.CanData_OID;
				}
			}

			if (editor.EditCan(newcan, _canDataBinders))
			{
				// show selector for can folder
				CanSelector selector = new CanSelector(dataBrowser);
				selector.TemporaryCan(newcan);

				// Cancel here returns before any save, so the edited new can is not stored.
				if (selector.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
				{
					newcan.Name = selector.CanName;

					Guid folderGuid = selector.FolderGuid;
					string folderPath = selector.FolderName;

					newcan.DefaultFolder_OID = folderGuid;
					newcan.DefaultFolderName = folderPath;

					// An empty folder choice is again stored as null.
					if (newcan.DefaultFolder_OID == Guid.Empty)
						newcan.SetDefaultFolder_OIDNull();
				}
				else
				{
					return;
				}
			
				cansDispensers.SaveCanConfig();
				cansDispensers.SaveCanDataBinders(newcan.CanData_OID, editor.CanDataBinders);
				DispenserUI.LastConfigChangeDateTime = DateTime.Now;
			}
		}
	}
}
