/*
 * Triggers WindowsColibriDatabase.Synchronize when the database is set up for it. That is decided
 * by Visible, which is true only when SelratiaPersistenceManager is initialized and the database
 * version has both a non-empty Publisher and a non-empty Publication. Init copies Visible into
 * IsVisible and logs it. Execute evaluates Visible again before synchronizing, with no permission
 * check and no exception handling.
 */
using System.ComponentModel;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessLayer;
using Selratia.Database;
using Selratia.Framework;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class SynchronizeCommand : AbstractCommand
    {
        #region Constructors

        public SynchronizeCommand(State state, string key) : base(state, key) { }
        
        #endregion

        #region Private Members

        private static readonly IColibriLogger log = ObjectFactory?.Create<IColibriLogger>();
        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "SynchronizeCommand.Execute")]
        public override void Init()
        {
            // Visible queries the database version each time it is read, so IsVisible holds a
            // snapshot taken at Init.
            IsVisible = Visible;
            log?.Debug("SynchronizeCommand.IsVisible = " + IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute()
        {
            // Visible is evaluated again here, so a database that lost its publication settings
            // after Init is not synchronized.
            if (Visible)
                WindowsColibriDatabase.Synchronize();
            
        }

        #endregion

        #region Properties

        public bool Visible
        {
            get
            {
                // Starts as false, so an uninitialized persistence manager hides the command
                // without touching the database.
                bool ret = false;
                if (SelratiaPersistenceManager.IsInitialized)
                {
                    DatabaseVersion v = SelratiaPersistenceManager.Instance.GetDatabaseVersion();
                    // Both values must be non-empty. For example, Publisher "X" with an empty
                    // Publication gives false.
                    ret = !string.IsNullOrEmpty(v.Publisher) && !string.IsNullOrEmpty(v.Publication);
                }

                return ret;
            }
        }

        #endregion
    }
}
