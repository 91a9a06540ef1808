/*
 * Opens RecipeSearchConfigurationForm for users who hold RecipeSearchConfigAllowed. Init sets
 * IsVisible from that permission and logs it. The TaskArgumentsHolder overload checks the
 * permission again, builds the form, puts it in the taskbar if asked, and displays it modelessly.
 * Errors from construction or display are caught and shown through MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Search.ExtendedSearch;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class RecipeSearchConfigurationCommand : AbstractCommand
    {
        #region Constructors

        public RecipeSearchConfigurationCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Private Members

        /// <summary>
        /// Shared static logger. The null-conditional calls keep Init working when no logger is
        /// available.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
        
        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "RecipeSearchConfigurationCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeSearchConfigAllowed);
            Log?.Debug("RecipeSearchConfigurationCommand.IsVisible = " + IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            // Checked again because Execute can be called without Init's visibility gate. It
            // returns without any feedback.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeSearchConfigAllowed))
                return;

            try
            {
                var searchConfigurationForm = new RecipeSearchConfigurationForm();
                if (showInTaskbar)
                    searchConfigurationForm.ShowInTaskbar = true;
                // Each call creates a separate form instance and shows it modelessly, so repeated
                // clicks open several windows.
                searchConfigurationForm.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        #endregion
    }
}
