/*
 * Keeps an ordered collection of editable menu entries. It offers commands to select, add and
 * remove entries, and raises an event for each kind of change. Entries are looked up by their
 * Guid. SetCurrentEntry moves the current flag to one entry and clears it on every other. Removal
 * renumbers Index to match position and then picks a neighbour as the new current entry.
 * Initialize, or the EditableMenuEntries setter, must run before any command or CurrentMenuEntry
 * is used, because the collection starts as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.EditableMenu.Models;
using ObriLin.Core.Commands;
using Selratia.Framework.SequentialGuids;



namespace Selratia.Ui.EditableMenu.ViewModels
{
    public class EditableMenuViewModel : ColibriViewModel, IDisposable
    {
        readonly IColibriLoggerSingleton log;
        ImprovedObservableCollection<EditableMenuEntry> editableMenuEntries;
        private bool enableTextEdit;
        private bool enableAddEntry;
        private bool enableRemoveEntry;
        private string defaultEntryName;
        private RamphastosParameterCommand<Guid> entryClickCommand;
        private RamphastosVoidCommand addEntryCommand;
        private RamphastosParameterCommand<Guid> removeEntryCommand;

        public event EditableMenuEntryChangedEventHandler EditableMenuEntryChanged;
        public event EditableMenuEntryAddedEventHandler EditableMenuEntryAdded;
        public event EditableMenuEntryRemovedEventHandler EditableMenuEntryRemoved;


        #region Constructor


        public EditableMenuViewModel(IColibriLoggerSingleton log)
        {
            WatchPropertyChanges = true;
            this.log = log;
        }


        public void Initialize()
        {
            this.log.Debug("Initialize EditableMenuViewModel");
            EditableMenuEntries = new ImprovedObservableCollection<EditableMenuEntry>();
        }

        #endregion Constructor


        #region Public properties



        public ImprovedObservableCollection<EditableMenuEntry> EditableMenuEntries
        {
            get { return editableMenuEntries; }
            // Copies the given items into a new collection sorted by Index, so later changes to
            // the caller's collection are not seen. OrderBy is stable, so entries with equal
            // indexes keep their given order. Indexes are not renumbered here. A null value makes
            // OrderBy throw.
            set { SetValue(ref editableMenuEntries, new ImprovedObservableCollection<EditableMenuEntry>(value.OrderBy(t => t.Index).ToList()), nameof(EditableMenuEntries)); }
        }



        public bool EnableTextEdit { get => enableTextEdit; set => SetValue(ref enableTextEdit, value); }
        


        public bool EnableAddEntry { get => enableAddEntry; set => SetValue(ref enableAddEntry, value); }
        


        public bool EnableRemoveEntry { get => enableRemoveEntry; set => SetValue(ref enableRemoveEntry, value); }
        


        public string DefaultEntryName { get => defaultEntryName; set => SetValue(ref defaultEntryName, value); }
        



        /// <summary>
        /// Returns the first entry with IsCurrent set, in collection order, or null if none is set.
        /// </summary>
        public EditableMenuEntry CurrentMenuEntry
        {
            get
            {
                foreach (var row in EditableMenuEntries)
                {
                    if (row.IsCurrent) { return row; }
                }
                return null;
            }
        }
        #endregion Public properties




        #region Commands

        public RamphastosParameterCommand<Guid> EntryClickCommand
        {
            get
            {
                // The command is built on first access, and the stored field is returned after
                // that.
                return entryClickCommand ?? CreateValueCommand(ref entryClickCommand,
                    (Guid oid) =>
                    {
                        // Unknown Guids are ignored here. Otherwise SetCurrentEntry would clear
                        // every current flag without raising Changed.
                        if (editableMenuEntries.FirstOrDefault(i => i.Oid == oid) == null) { return; }
                        SetCurrentEntry(oid);
                    }, nameof(EntryClickCommand));
            }
        }
        public RamphastosVoidCommand AddEntryCommand
        {
            get
            {
                return addEntryCommand ?? CreateCommand(ref addEntryCommand,
                    () =>
                    {
                        // The new entry goes at the end. Example: with two entries and
                        // DefaultEntryName "Tab", it gets Index 2 and Text "Tab3". A null
                        // DefaultEntryName gives just "3".
                        var newEntry = new EditableMenuEntry(editableMenuEntries.Count, DefaultEntryName + (editableMenuEntries.Count + 1).ToString(), false);
                        EditableMenuEntries.Add(newEntry);
                        // Added is raised before the new entry becomes current, so handlers see it
                        // with IsCurrent still false. Changed then follows from SetCurrentEntry.
                        OnEditableMenuEntryAdded(new EditableMenuEntryChangedEventArgs() { MenuEntry = newEntry });
                        SetCurrentEntry(newEntry.Oid);
                    }, nameof(AddEntryCommand));
            }
        }
        public RamphastosParameterCommand<Guid> RemoveEntryCommand
        {
            get
            {
                return removeEntryCommand ?? CreateValueCommand(ref removeEntryCommand,
                    (Guid oid) =>
                    {
                        var rowToDelete = editableMenuEntries.FirstOrDefault(i => i.Oid == oid);
                        if (rowToDelete == null) { return; }
                        // The position is read before removal, so FindNewCurrentEntry can choose
                        // the entry that moves into that slot.
                        var index = editableMenuEntries.IndexOf(rowToDelete);
                        EditableMenuEntries.Remove(rowToDelete);
                        CleanUpIndexes();
                        var newCurrent = FindNewCurrentEntry(index);
                        // A new current entry is chosen even if the removed one was not current.
                        // Removing the last remaining entry leaves none current and raises no
                        // Changed.
                        if (newCurrent != null) { SetCurrentEntry(newCurrent.Oid); }
                        // Removed is raised after the Changed event for the new current entry.
                        OnEditableMenuEntryRemoved(new EditableMenuEntryChangedEventArgs() { MenuEntry = rowToDelete });
                    }, nameof(RemoveEntryCommand));
            }
        }


        #endregion Commands


        /// <summary>
        /// Sets IsCurrent on the entry with the matching Guid and clears it on all others. If
        /// nothing matches, every flag is cleared and no event is raised.
        /// </summary>
        public void SetCurrentEntry(Guid oid)
        {
            EditableMenuEntry changedEntry = null;
            foreach (var row in editableMenuEntries)
            {
                if (row.Oid == oid)
                {
                    row.IsCurrent = true;
                    changedEntry = row;
                }
                else { row.IsCurrent = false; }
            }
            if (changedEntry != null) { OnEditableMenuEntryChanged(new EditableMenuEntryChangedEventArgs() { MenuEntry = changedEntry }); }
        }

        /// <summary>
        /// Renumbers Index to match position. Example: after removing the middle entry from indexes
        /// 0, 1 and 2, the remaining entries become 0 and 1.
        /// </summary>
        private void CleanUpIndexes()
        {
            var index = 0;
            foreach (var row in EditableMenuEntries)
            {
                row.Index = index;
                index++;
            }
        }

        /// <summary>
        /// Receives the removed entry's old position. Example: removing position 1 of three selects
        /// the entry now at 1, which was formerly at 2. Removing position 2 leaves a count of 2, so
        /// the entry at 1 is selected instead.
        /// </summary>
        private EditableMenuEntry FindNewCurrentEntry(int index)
        {
            if (editableMenuEntries.Count == 0) { return null; }
            if (index == editableMenuEntries.Count) { return EditableMenuEntries[index - 1]; }
            return EditableMenuEntries[index];
        }


        #region Events

        /// <summary>
        /// These virtual raisers let subclasses hook in. Each passes the view model as the sender.
        /// </summary>
        protected virtual void OnEditableMenuEntryChanged(EditableMenuEntryChangedEventArgs e)
        {
            EditableMenuEntryChanged?.Invoke(this, e);
        }
        protected virtual void OnEditableMenuEntryAdded(EditableMenuEntryChangedEventArgs e)
        {
            EditableMenuEntryAdded?.Invoke(this, e);
        }
        protected virtual void OnEditableMenuEntryRemoved(EditableMenuEntryChangedEventArgs e)
        {
            EditableMenuEntryRemoved?.Invoke(this, e);
        }
        #endregion Events

        public void Dispose()
        {

        }
    }
}
