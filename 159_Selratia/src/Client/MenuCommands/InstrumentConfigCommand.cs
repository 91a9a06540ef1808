/*
 * Menu command that starts the instrument settings task for users holding InstrumentConfigAllowed.
 * Init sets and logs visibility from the permission. The TaskArgumentsHolder overload of Execute
 * re-checks it and asks UIPManager to start the user-controls task by name. Any exception is shown
 * in the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using System;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
	public class InstrumentConfigCommand : AbstractCommand
	{
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public InstrumentConfigCommand(State state, string key) : base(state, key)          
		{}

		public override void Init()
		{
			this.IsVisible = this.HasInstrumentConfigPermission();
            Log?.Debug($"InstrumentConfigCommand.IsVisible = {this.IsVisible}");
        }

		/// <summary>
		/// Empty framework entry point; the task starts only through the overload below.
		/// </summary>
		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{}

		public void Execute(TaskArgumentsHolder args)
		{
            if (!this.HasInstrumentConfigPermission()) { return ; }

            try
			{
                // A new sequential GUID is generated on every call, so each invocation passes a
                // different task id.
                UIPManager.StartUserControlsTask("ColibriInstrumentSettingsTask", SequentialGuidCreator.NewGuid());

            }
            catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

        private bool HasInstrumentConfigPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.InstrumentConfigAllowed);
        }


    }
}
