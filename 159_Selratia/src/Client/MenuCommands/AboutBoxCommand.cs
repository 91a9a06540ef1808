/*
 * Opens the about box as a modal dialog from a menu command whose Init always makes it visible.
 * The UIP-style Execute override passes showInTaskbar as false to the other overload. Any
 * exception while creating or showing the dialog is reported through MessageBoxHelper's fatal
 * error box rather than propagating.
 */
using System;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;

using Selratia.Biz;
using Selratia.Client.UI;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Client.MenuCommands
{
	public class AboutBoxCommand : AbstractCommand
	{
		/// <summary>
		/// Null when ServiceLocator.ObjectFactory is not set at type initialization, which is why
		/// every call goes through log?.
		/// </summary>
		private static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		public AboutBoxCommand(State state, string key) : base(state, key)
		{
		}

		public override void Init()
		{
			IsVisible = true;
			log?.Debug("AboutBoxCommand.IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
			Execute(controller, worker, false);
		}	

		public void Execute(ControllerBase controller, BackgroundWorker worker, bool showInTaskbar)
		{
			try
			{
				AboutBox aboutBox = new AboutBox();

				// Only a true flag is written, so false keeps the form's own ShowInTaskbar
				// setting.
				if (showInTaskbar) aboutBox.ShowInTaskbar = showInTaskbar;

				aboutBox.ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
	}
}
