/*
 * Base for commands that carry a key and enabled and visible flags, with an abstract Init and an
 * Execute that receives a controller and a BackgroundWorker. Each flag change, and construction
 * itself, reports the key to the owning State through State.FireChangedEvent.
 */
using System.ComponentModel;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Framework;

public abstract class AbstractCommand
{
    public static string VssId = "$Id$";

    private bool isEnabled = true;
    /// <summary>
    /// Commands start enabled but hidden until IsVisible is set.
    /// </summary>
    private bool isVisible = false;
    private readonly State _state;
    private readonly string _key = null;

    public abstract void Init();
    public abstract void Execute(ControllerBase controller, BackgroundWorker worker);

    protected AbstractCommand(State state, string key)
    {
        this._state = state;
        this._key = key;
        FireChangedEvent();
    }

    public string Key
    {
        get { return this._key; }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
        // The change is reported on every assignment, even when the new value equals the old one.
        set
        {
            this.isEnabled = value;
            FireChangedEvent();
        }
    }

    public bool IsVisible
    {
        get { return isVisible; }
        set
        {
            this.isVisible = value;
            FireChangedEvent();
        }
    }

    private void FireChangedEvent()
    {
        // Without both a key and a State there is no one to notify, so the change passes silently.
        if (this._key != null && this._state != null)
        {
            this._state.FireChangedEvent(this._key);
        }
    }
}
