/*
 * Opens the custom properties editor for users with the edit-custom-properties permission. The
 * parameterless constructor chains to the State/key constructor with nulls. Init sets visibility,
 * and the parameterless Execute checks the permission again and shows a form obtained from the
 * object factory without blocking.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Ui.CustomProperties;
using Microsoft.ApplicationBlocks.UIProcess;
using System.ComponentModel;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz.AppState;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditCustomPropertiesCommand : AbstractCommand
    {
        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public EditCustomPropertiesCommand() : this(null, null)
        {
        }

        public EditCustomPropertiesCommand(State state, string key) : base(state, key)
        {

        }

        public override void Init()
        {
            // Visibility depends only on the edit-custom-properties permission. No logging is
            // done.
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditCustomPropertiesAllowed);
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {

        }

        public void Execute()
		{
			// A direct call without the permission returns silently. There is no try/catch here,
			// so errors from creating or showing the form reach the caller.
			if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditCustomPropertiesAllowed))
			{
				return;
			}

			// The form is created through ObjectFactory rather than with new, so its construction
			// follows the factory's registration.
			CustomPropertiesEditorForm customPropertiesForm = ObjectFactory.Create<CustomPropertiesEditorForm>();
			customPropertiesForm.Show();
		}
    }
}
