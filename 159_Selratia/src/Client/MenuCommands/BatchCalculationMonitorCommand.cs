/*
 * Opens the batch calculation monitor for users holding ProductTemplateViewUse, using a form built
 * by an IBatchCalculationMonitorFormFactory from the service locator. Init ties menu visibility to
 * that permission. Both Execute overloads end in the parameterless one, which rechecks the
 * permission, sizes the form, sets its icon and shows it modelessly, so Execute returns while the
 * form stays open. Failures are shown in a fatal error box.
 */
using System;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Selratia.Images;
using Selratia.Client.UI;

namespace Selratia.Client.MenuCommands
{
	public class BatchCalculationMonitorCommand : AbstractCommand
	{
		/// <summary>
		/// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
		/// no state change events.
		/// </summary>
		public BatchCalculationMonitorCommand() : this(null, null)
		{
		}

		public BatchCalculationMonitorCommand(State state, string key) : base(state, key)
		{
		}

		public override void Init()
		{
			IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateViewUse);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
			Execute();
		}

		public void Execute()
		{
			// Captured once, so the permission check and the factory lookup use the same locator.
			var serviceLocator = ServiceLocator.ObjectFactory;

			if (!serviceLocator.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateViewUse))
			{
				return;
			}

			try
			{
				IBatchCalculationMonitorFormFactory factory =
						serviceLocator.Create<IBatchCalculationMonitorFormFactory>();

				var frm = factory.CreateCefGlueForm();

				// Size is applied before Show so the form first appears at its adjusted size.
				SizeAdjuster.SetSizeAccordingToFormKeeper(frm);

				frm.Icon = ImageLoader.Instance.GetProductTemplateIcon();
				frm.Show();
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
	}
}
