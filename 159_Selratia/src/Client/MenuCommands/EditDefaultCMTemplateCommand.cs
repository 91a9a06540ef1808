/*
 * Starts the CM-template task preloaded with the default colormatch template, for users with the
 * edit-default-CM-template permission. Execute writes the default template oid into the caller's
 * task arguments as their data object. It then starts the same named UIP task as
 * EditCMTemplateCommand under a new sequential Guid.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Diagnostics;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
	public class EditDefaultCMTemplateCommand : AbstractCommand
	{
		public EditDefaultCMTemplateCommand(State state, string key) : base(state, key)
		{

		}

		public override void Init()
		{
			// Visibility depends only on the edit-default-CM-template permission. The result is
			// logged when a logger exists.
			IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditDefaultCmTemplateAllowed);
            Log?.Debug(nameof(EditDefaultCMTemplateCommand) + @".IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {

        }

        public void Execute(TaskArgumentsHolder args)
        {
	        // A direct call without the permission returns silently, and the caller's arguments
	        // stay untouched.
	        if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditDefaultCmTemplateAllowed))
	        {
		        return;
	        }

	        // args.TaskArguments is cast through object to TaskArgumentContainer. A null holder or
	        // an argument object of another type throws there, the error is shown by the
	        // fatal-error box, and the task is not started.
	        try
			{
				((TaskArgumentContainer)(object)args.TaskArguments).DataObject = DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID;
				// The data object is set before the start so the task receives the default
				// template oid. The holder is changed in place, so the caller sees that value
				// afterwards.
				UIPManager.StartUserControlsTask(@"ColibriRecipeCalculationTask", SequentialGuidCreator.NewGuid(), args);
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
		readonly static IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
	}
}
