/*
 * Backs a gridster dashboard: it holds the layout options and the item collection, exposes flags
 * for which toolbar buttons to show, and turns toolbar actions into changes to those options.
 * Adding or removing an element does not touch the collection; it only raises AddedGridsterElement
 * or RemoveGridsterElement for subscribers to act on. Lock, unlock, clear, reset and grid type
 * changes edit GridsterOptions and then call UpdateGridOptions, which notifies the JavaScript view
 * model. Each time the collection is assigned, a snapshot of its items is taken, and ResetGridster
 * restores from that snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.Collections;
using Selratia.Ui.Gridster.Models;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Gridster.ViewModels
{
    public class GridsterViewModel : ColibriViewModel, IDisposable
    {
        /// <summary>
        /// A shallow copy of GridsterItems, taken in the property's setter. Items added to the
        /// collection afterwards are not included in it.
        /// </summary>
        private List<GridsterItem> backupGridsterItems = new List<GridsterItem>();

        /// <summary>
        /// Handlers passed to the second constructor are kept here so that Dispose can unsubscribe
        /// exactly these.
        /// </summary>
        private AddGridsterElementHandler addHandler;
        private RemoveGridsterElementHandler removeHandler;
        private GridsterOptions gridsterOptions;
        private ImprovedObservableCollection<GridsterItem> gridsterItems;
        private bool showAddElementButton;
        private bool showRemoveElementButtons;
        private bool showGridTypeSelection;
        private bool showLockGridster;
        private bool showUnlockGridster;
        private bool showClearGridster;
        private bool showResetGridster;
        private GridsterGridTypeEnumeration selectedGridsterGridType;
        private RamphastosVoidCommand addElementCommand;
        private RamphastosParameterCommand<string> removeElementCommand;

        public event AddGridsterElementHandler AddedGridsterElement;
        public event RemoveGridsterElementHandler RemoveGridsterElement;

        [DInject]
        public GridsterViewModel()
        {
            this.WatchPropertyChanges = false;

            // Assigning through the property also takes the first backup snapshot, which is empty.
            this.GridsterItems = new ImprovedObservableCollection<GridsterItem>();
            this.InitDefaultOptions();
        }

        public GridsterViewModel(AddGridsterElementHandler anAddedGridsterElementHandler,
            RemoveGridsterElementHandler aRemoveGridsterElementHandler) : this()
        {
            // A null handler is ignored, so either event can be left without a handler supplied by
            // the constructor.
            if (anAddedGridsterElementHandler != null)
            {
                this.addHandler = anAddedGridsterElementHandler;
                this.AddedGridsterElement += this.addHandler;
            }
            if (aRemoveGridsterElementHandler != null)
            {
                this.removeHandler = aRemoveGridsterElementHandler;
                this.RemoveGridsterElement += this.removeHandler;
            }
        }

        [RamphastosWatchOnClient]
        public GridsterOptions GridsterOptions
        {
            get => gridsterOptions;
            set => this.SetValue(ref gridsterOptions, value, "GridsterOptions");
        }

        [RamphastosWatchOnClient]
        public ImprovedObservableCollection<GridsterItem> GridsterItems
        {
            get => gridsterItems;
            set
            {
                // A new backup is taken after every assignment, so the collection assigned last
                // becomes the state ResetGridster returns to. A null value throws here, because
                // the List constructor requires a collection.
                this.SetValue(ref gridsterItems, value, "GridsterItems");
                backupGridsterItems = new List<GridsterItem>(gridsterItems);
            }
        }

        /// <summary>
        /// True only when both resizable and draggable exist and are explicitly disabled. A null
        /// GridsterOptions or a missing sub-object gives false, and the defaults set by
        /// InitDefaultOptions make this true.
        /// </summary>
        public bool Locked => GridsterOptions?.resizable?.enabled == false && GridsterOptions?.draggable?.enabled == false;

        public bool ShowAddElementButton
        {
            get => showAddElementButton;
            set => this.SetValue(ref showAddElementButton, value, "ShowAddElementButton");
        }

        public bool ShowRemoveElementButtons
        {
            get => showRemoveElementButtons;
            set => this.SetValue(ref showRemoveElementButtons, value, "ShowRemoveElementButtons");
        }

        public bool ShowGridTypeSelection
        {
            get => showGridTypeSelection;
            set => this.SetValue(ref showGridTypeSelection, value, "ShowGridTypeSelection");
        }

        public bool ShowLockGridster
        {
            get => showLockGridster;
            set => this.SetValue(ref showLockGridster, value, "ShowLockGridster");
        }

        public bool ShowUnlockGridster
        {
            get => showUnlockGridster;
            set => this.SetValue(ref showUnlockGridster, value, "ShowUnlockGridster");
        }
        public bool ShowClearGridster
        {
            get => showClearGridster;
            set => this.SetValue(ref showClearGridster, value, "ShowClearGridster");
        }

        public bool ShowResetGridster
        {
            get => showResetGridster;
            set => this.SetValue(ref showResetGridster, value, "ShowResetGridster");
        }

        public IReadOnlyCollection<GridsterGridType> AllGridsterGridTypes
        {
            get => GridsterGridType.SupportedGridsterGridTypes;
        }

        [RamphastosWatchOnClient]
        public GridsterGridTypeEnumeration SelectedGridsterGridType
        {
            get => selectedGridsterGridType;
            set
            {
                this.SetValue(ref selectedGridsterGridType, value, "SelectedGridsterGridType");
                // Maps the enum to a grid type and writes that type's Id into the options, so
                // GridsterOptions must already be set when this runs.
                var newGridType = GridsterGridType.FromEnumOrDefault(selectedGridsterGridType);
                GridsterOptions.gridType = newGridType.Id;

                this.UpdateGridOptions();
            }
        }

        public RamphastosVoidCommand AddElementCommand => addElementCommand ?? this.CreateCommand(ref addElementCommand, AddElement, "AddElementCommand");

        private void AddElement()
        {
            this.OnAddedGridsterElement(EventArgs.Empty);
        }

        public RamphastosParameterCommand<string> RemoveElementCommand => removeElementCommand ?? this.CreateCommand<string>(ref removeElementCommand, gridsterItemId => RemoveElement(gridsterItemId ?? ""), "RemoveElementCommand", null);

        private void RemoveElement(string id)
        {
            // When no item has the id, the event is still raised with a null GridsterItem, so
            // handlers must allow for that. A null id from the client was turned into an empty
            // string, so it matches only an item whose Id is empty.
            var removedElement = GridsterItems.FirstOrDefault(i => i.Id == id);
            this.OnRemovedGridsterElement(new RemoveElementEventArgs() { GridsterItem = removedElement });
        }

        private void InitDefaultOptions()
        {
            GridsterOptions gridsterOptions = new GridsterOptions()
            {
                margin = 10,
                outerMargin = false,
                pushItems = true,
                swap = false,
                maxItemRows = 24,
                maxItemCols = 24,
                fixedRowHeight = 50,
                fixedColWidth = 50,
                resizable = new Resizable() { enabled = false },
                draggable = new Draggable() { enabled = false }
            };

            // Resolves the grid type from the gridType value the new options carry. Setting
            // SelectedGridsterGridType below then writes that type's Id back into the options.
            var gridType = GridsterGridType.FromIdOrDefault(gridsterOptions.gridType);
            // CompactType needs to be set in GridsterViewModel, to make it work properly
            gridsterOptions.compactType = "compactLeft&Up";
            // The options must be assigned before SelectedGridsterGridType, because that
            // property's setter writes into GridsterOptions.
            GridsterOptions = gridsterOptions;
            SelectedGridsterGridType = gridType.GridType;
        }

        private void OnAddedGridsterElement(EventArgs e)
        {
            this.AddedGridsterElement?.Invoke(this, e);
        }

        private void OnRemovedGridsterElement(RemoveElementEventArgs e)
        {
            this.RemoveGridsterElement?.Invoke(this, e);
        }

        public void UpdateGridOptions()
        {
            // Does nothing until a JavaScript view model is attached; the optionsChanged call is
            // resolved at run time through dynamic.
            if (this.JavaScriptViewModel != null)
                ((dynamic)this.JavaScriptViewModel).optionsChanged();
        }

        [RamphastosCommand()]
        public void LockGridster()
        {
            // The nested objects are changed in place, so SetValue is never involved, and the
            // explicit notifications for GridsterOptions and Locked are what let watchers see the
            // change. If draggable or resizable is null this throws, since the ! operator only
            // silences the compiler.
            GridsterOptions.draggable!.enabled = false;
            GridsterOptions.resizable!.enabled = false;
            this.OnPropertyChanged("GridsterOptions");
            this.OnPropertyChanged("Locked");
            this.UpdateGridOptions();
        }

        [RamphastosCommand()]
        public void UnlockGridster()
        {
            GridsterOptions.draggable!.enabled = true;
            GridsterOptions.resizable!.enabled = true;
            this.OnPropertyChanged("GridsterOptions");
            this.OnPropertyChanged("Locked");
            this.UpdateGridOptions();
        }

        [RamphastosCommand()]
        public void ClearGridster()
        {
            // Drops every item and rebuilds the default options, which replaces the
            // GridsterOptions instance and locks the grid again. The backup snapshot is not
            // touched, so ResetGridster can still restore it afterwards.
            GridsterItems.Clear();
            this.InitDefaultOptions();
            this.UpdateGridOptions();
        }

        [RamphastosCommand()]
        public void ResetGridster()
        {
            // The backup is a separate List, so clearing the live collection first leaves the
            // backup intact. The new collection is then built from the backup, and the setter
            // takes a fresh backup of the same items.
            GridsterItems.Clear();
            GridsterItems = new ImprovedObservableCollection<GridsterItem>(backupGridsterItems);
            this.InitDefaultOptions();
            this.OnPropertyChanged("Locked");
            this.UpdateGridOptions();
        }

        public void Dispose()
        {
            // Only handlers that were supplied to the constructor are removed, so other
            // subscribers stay attached. Each item in the current collection is then disposed,
            // which disposes its view model.
            if (this.addHandler != null)
            {
                this.AddedGridsterElement -= this.addHandler;
                this.addHandler = null;
            }

            if (this.removeHandler != null)
            {
                this.RemoveGridsterElement -= this.removeHandler;
                this.removeHandler = null;
            }

            foreach (var gridsterItem in this.gridsterItems)
            {
                gridsterItem.Dispose();
            }
        }
    }

    /// <summary>
    /// Carries the item whose Id matched the remove request, or null when no item matched.
    /// </summary>
    public class RemoveElementEventArgs : EventArgs
    {
        public GridsterItem GridsterItem { get; set; }
    }
}
