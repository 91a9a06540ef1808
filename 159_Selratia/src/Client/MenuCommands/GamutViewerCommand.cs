/*
 * Menu command that opens the 3D gamut viewer when the user holds the GammutViewer3D permission.
 * Init sets visibility from that check and logs it. Execute with a TaskArgumentsHolder repeats the
 * check, creates the form through SelratiaInstanceFactory and shows it without blocking. Any
 * exception goes to the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
	public class GamutViewerCommand : AbstractCommand
	{
        /// <summary>
        /// ObjectFactory is null-checked, so if no factory exists when the type initializes, Log
        /// stays null and every Log?. call skips logging.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public GamutViewerCommand(State state, string key) : base(state, key) {}

        public override void Init()
        {
            this.IsVisible = HasGammuViewerPermission();
            Log?.Debug($"GamutViewerCommand.IsVisible = {IsVisible}");
        }

		public override void Execute(ControllerBase controller, BackgroundWorker worker){}

		public void Execute(TaskArgumentsHolder args)
		{
            if (!this.HasGammuViewerPermission()) { return ; }

            try
			{
                var form = Selratia.Factory.SelratiaInstanceFactory.CreateInstanceGamutViewer();
                form.Show();
			}
			catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

        private bool HasGammuViewerPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.GammutViewer3D);
        }


    }
}
