/*
 * Menu command, visible from Init on, that opens the compiled help file in the user's language.
 * Holding Ctrl while invoking it opens Fun.MainForm instead. Otherwise the language comes from the
 * claims principal's culture, defaulting to English. The .chm file is looked up under DocPath,
 * falling back first to the English file and then to a NO_HELP warning.
 */
using Selratia.Framework;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Client.MenuCommands
{
	public class HelpCommand : AbstractCommand
	{
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        public HelpCommand(State state, string key) : base(state, key)          
		{}

		public override void Init()
        {
            IsVisible = true;
            Log?.Debug($"HelpCommand.IsVisible = {IsVisible}");
        }

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{}

		public void Execute(TaskArgumentsHolder args)
        {
            // Control.ModifierKeys reads the keyboard state at call time, so this branch depends
            // on Ctrl being held at the moment the menu item is chosen.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                Fun.MainForm funForm = new Fun.MainForm();
                funForm.Show();
                return;
            }

            var principalProvider = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>();
            // For example, a German culture gives "de", so the first path ends in
            // ColibriHelp.de.chm; a null culture gives "en".
            string language = principalProvider.ClaimsPrincipal.TryGetCultureOrDefault()?.TwoLetterISOLanguageName ?? "en";

            var path = Selratia.Domain.WinForms.Services.ColibriPaths.Instance.DocPath + @"\ColibriHelp." + language + @".chm";
            if (File.Exists(path))
            {
                Help.ShowHelp(ColibriMainForm.Instance, path);
                return;
            }

            path = Selratia.Domain.WinForms.Services.ColibriPaths.Instance.DocPath + @"\ColibriHelp." + "en" + @".chm";
            if (File.Exists(path))
            {
                Help.ShowHelp(ColibriMainForm.Instance, path);
                return;
            }


            MessageBoxHelper.Instance.Warning("NO_HELP");
			
		}
    }
}
