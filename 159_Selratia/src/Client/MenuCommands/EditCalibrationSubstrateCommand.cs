/*
 * Lets a user with substrate write permission pick a calibration substrate in a folder explorer,
 * then opens a non-modal definition form for it. Execute shows the explorer modally and reads its
 * SelectedItem afterwards. StandardDefForm opens only when that item is an ISubstrate, with the
 * item wrapped in StandardData. Both forms follow the showInTaskbar flag, and any exception is
 * reported through the fatal-error box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Biz.Interfaces;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.EditSample;
using Selratia.EditSample.Model;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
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
	public class EditCalibrationSubstrateCommand : AbstractCommand
	{
		public EditCalibrationSubstrateCommand(State state, string key) : base(state, key)
		{

		}

		public override void Init()

		{
			// The menu entry appears only for users with substrate write permission.
			IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SubstrateW);
            Log?.Debug(@"EditSubstrateCommand.IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{

		}

		public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
		{
			// The permission is checked again for direct callers. Without it, nothing is shown.
			if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SubstrateW))
			{
				return;
			}
			try
			{
				FolderExplorerForm form = new FolderExplorerForm();
				// The explorer starts from a single calibration-substrate folder node, so only
				// items under that node can be picked.
				form.ExplorerNodes = [new CalibrationSubstrateFolderNode()];
				// The title comes from the localized literal key, so it follows the current
				// language.
				form.Text = Literals.Instance.GetLiteral("SELECT_SUBSTRATE");
				form.SetForceSelectItem("SELECT_A_SUBSTRATE");
				if (showInTaskbar)
				{
					form.ShowInTaskbar = true;
				}

				//show the form
				form.ShowDialog();

				// The dialog result is not checked. What happens next depends only on
				// SelectedItem, so a null or non-substrate selection falls through without opening
				// anything.
				object selectedItem = form.SelectedItem;
				if (selectedItem is ISubstrate)
				{
					StandardDefForm standardDefForm = new StandardDefForm();
					standardDefForm.StandardData = new StandardData((IStandard)selectedItem);
					if (showInTaskbar)
					{
						standardDefForm.ShowInTaskbar = true;
					}
					// Show is non-modal, so Execute returns while the definition form stays open.
					standardDefForm.Show();
				}
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
		readonly static IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
	}
}
