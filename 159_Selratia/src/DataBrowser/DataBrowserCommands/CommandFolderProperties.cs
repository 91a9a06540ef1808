/*
 * Holds a command name for its base class and an edit-permission string that is fixed when the
 * object is built and read back through EditPermission.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandFolderProperties : CommandBase
    {
        /// <summary>
        /// Assigned only in the constructor and readonly, so it cannot change for the life of the
        /// command.
        /// </summary>
        private readonly string editPermission;

        public CommandFolderProperties(string name, string editPermission) : base(name)
            {
            this.editPermission = editPermission;
            }

        public string Execute(SelratiaNode actualNode, BackgroundWorker worker)
            {
            return "";
            }

        public string EditPermission
            {
            get
                {
                return editPermission;
                }
            }
		}
}
