using System;

namespace Selratia.Ui.ContextMenu;

/// <summary>
/// Holds back the context-menu action until the click and a matching selection signal have both
/// arrived, in either order.
/// </summary>
public class ContextMenuTrigger
{
    private readonly Action triggerAction;

    private bool contextMenuRequested;
    private bool selectionUpdated;
    private bool multiSelectActivated;
    private bool noSelectionChangeExpected;

    public ContextMenuTrigger(Action triggerAction)
    {
        this.triggerAction = triggerAction;
        // Starts with all flags cleared so that no earlier signal can fire the action.
        Reset();
    }

    // IMPORTANT: easy to miss subtlety here: when user right-clicks in grid,
    // selection event is firstly fired, then the context menu event.

    // Thus, on the right click, selection event occurred, but ColorQualityGridViewModel.Selected will not be updated until later, 
    // after context menu event is actually fired. 
    // So while ColorQualityGridViewModel.Selected is being changed, we don't read ColorQualityGridViewModel.Selected 
    // since it still has the old value.

    // Thus, we wait for both context menu event, and selection change event being fired, 
    // and trigger the context menu display only after then.

    // In case of multi select, currenty we only activate context menu after context menu event
    // was sent without any selection change event.

    private void Reset()
    {
        contextMenuRequested = false;
        selectionUpdated = false;
        multiSelectActivated = false;
        noSelectionChangeExpected = false;
    }

    public void ContextMenuClicked()
    {
        contextMenuRequested = true;
        CheckTrigger();
    }

    public void SelectionUpdated()
    {
        selectionUpdated = true;
        CheckTrigger();
    }

    public void MultiSelectionActivated()
    {
        // Does not check the trigger itself; it takes effect only on a later ContextMenuClicked.
        multiSelectActivated = true;
    }

    public void NoSelectionChangeExpected()
    {
        noSelectionChangeExpected = true;
        CheckTrigger();
    }

    private void CheckTrigger()
    {
        var triggered = false;

        // Any one of the three signals paired with a pending click fires the action once; signals
        // that arrive without a click stay set until they are used.
        if (contextMenuRequested && selectionUpdated)
        {
            triggered = true;
        }

        if (contextMenuRequested && multiSelectActivated)
        {
            triggered = true;
        }

        if (contextMenuRequested && noSelectionChangeExpected)
        {
            triggered = true;
        }

        if (!triggered)
        {
            return;
        }

        try
        {
            triggerAction();
        }
        finally
        {
            // Cleared in finally so that an exception from the action still leaves no stale flag
            // to fire the next menu too early.
            Reset();
        }
    }
}
