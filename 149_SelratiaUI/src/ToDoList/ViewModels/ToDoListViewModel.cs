/*
 * Holds a list of to-do entries and the display flags for a view. A click arrives through
 * EntryClickCommand carrying an entry's Oid. OnEntryClick finds that entry, flips its Done flag
 * when toggling is enabled, runs the entry's navigation action and then raises ListEntryClicked.
 * SetListEntryToDone and SetListEntryToNotDone set Done directly on the entry whose Oid matches.
 */
using Selratia.Framework.Collections;
using ObriLin.Core.Commands;
using Selratia.Domain.Extensions;
using Selratia.Ui.ToDoList.Models;

namespace Selratia.Ui.ToDoList.ViewModels;

using System.Linq;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Biz;

public class ToDoListViewModel : ColibriViewModel, IDisposable
{
    private bool enableToggleEntries;
    private bool enableLineThrough;
    private bool enableListFont;
    private bool enableMandatoryDescription;
    private ImprovedObservableCollection<ListEntry> listEntries;

    public event ListEntryClickedEventHandler? ListEntryClicked;


    public ToDoListViewModel()
    {
        WatchPropertyChanges = false;
        // Starts with an empty collection, so lookups by Oid find nothing rather than failing
        // before any entries are assigned.
        ListEntries = [];
    }

    #region Properties

    public bool EnableToggleEntries
    {
        get { return enableToggleEntries; }
        set { SetValue(ref enableToggleEntries, value); }
    }

    public bool EnableLineThrough
    {
        get { return enableLineThrough; }
        set { SetValue(ref enableLineThrough, value); }
    }

    public bool EnableListFont
    {
        get { return enableListFont; }
        set { SetValue(ref enableListFont, value); }
    }

    public bool EnableMandatoryDescription
    {
        get { return enableMandatoryDescription; }
        set { SetValue(ref enableMandatoryDescription, value); }
    }

    public ImprovedObservableCollection<ListEntry> ListEntries
    {
        get { return listEntries; }
        set { SetValue(ref listEntries, value); }
    }

    #endregion

    #region Commands

    private RamphastosParameterCommand<Guid>? entryClickCommand;

    /// <summary>
    /// Created on first read; the field is passed by reference so the creating call can fill it for
    /// later reads.
    /// </summary>
    public RamphastosParameterCommand<Guid> EntryClickCommand => entryClickCommand ?? CreateValueCommand<Guid>(ref entryClickCommand, OnEntryClick);

    private void OnEntryClick(Guid oid)
    {
        // An Oid with no matching entry ends the click silently, with no toggle, no navigation and
        // no event.
        var listEntry = listEntries.FirstOrDefault(i => i.Oid == oid);
        if (listEntry == null)
        {
            return;
        }

        if (enableToggleEntries)
        {
            listEntry.Done = !listEntry.Done;
        }

        // Runs after the toggle, so the navigation action and event handlers already see the new
        // value; with toggling on, an entry that was Done true reaches them with Done false.
        listEntry.NavigationAction?.Invoke();

        OnListEntryClicked(new ListEntryClickedEventArgs { ListEntry = listEntry });
    }

    #endregion

    public void SetListEntryToDone(Guid listEntryOid)
    {
        // Stops at the first entry with this Oid; later entries sharing it stay unchanged, and an
        // unknown Oid changes nothing.
        foreach (var entry in listEntries)
        {
            if (entry.Oid == listEntryOid)
            {
                entry.Done = true;
                return;
            }
        }
    }

    public void SetListEntryToNotDone(Guid listEntryOid)
    {
        foreach (var entry in listEntries)
        {
            if (entry.Oid == listEntryOid)
            {
                entry.Done = false;
                return;
            }
        }
    }


    protected virtual void OnListEntryClicked(ListEntryClickedEventArgs e)
    {
        ListEntryClicked?.Invoke(this, e);
    }

    public void Dispose()
    {
    }
}

public class ListEntryClickedEventArgs : EventArgs
{
    public ListEntry? ListEntry { get; set; }
}
