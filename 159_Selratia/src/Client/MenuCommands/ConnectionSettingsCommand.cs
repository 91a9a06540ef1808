using System.ComponentModel;
using Selratia.Client.UI;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Framework;

namespace Selratia.Client.MenuCommands;

/// <summary>
/// Menu command for connection settings; it has no permission check and is always available.
/// </summary>
public class ConnectionSettingsCommand : AbstractCommand
{
    /// <summary>
    /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
    /// no state change events.
    /// </summary>
    public ConnectionSettingsCommand() : this(null, null)
    {
    }

    public ConnectionSettingsCommand(State state, string key) : base(state, key)
    {
    }
    public override void Init()
    {
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute()
    {
      ConnectionSettingsForm form = new();
      // Modal with the main form as owner, so the main window is blocked until the dialog closes.
      form.ShowDialog(ColibriMainForm.Instance);
    }
  }
