/*
 * View model for a labelled choice among items identified by name and Oid. Initialize copies the
 * incoming items into its own collection and sets the label. It then picks the selection: the only
 * item when there is one, otherwise the requested Oid if it is present. If the requested Oid is
 * missing, the selection becomes Guid.Empty and an error is logged. Setting SelectedItemOid
 * refreshes the cached name, notifies the bindings and raises SelectionHasChanged. Choosing is
 * enabled only when there is more than one item.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Widgets.Common.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Ui.Widgets.NameableWithOidSelection.ViewModels;

public class NameableWithOidSelectionViewModel : WidgetViewModel {
    private readonly IColibriLogger logger;

    private ImprovedObservableCollection<IHasReadableNameAndOid> items;
    private string selectedItemName;
    private Guid selectedItemOid = Guid.Empty;
    private string label;

    public NameableWithOidSelectionViewModel(IColibriLogger logger) {
        this.logger = logger;
    }



    public event SelectionChangedEventHandler SelectionHasChanged;
    public delegate void SelectionChangedEventHandler(object sender, Guid oid);

    public void Initialize(string aLabel, IList<IHasReadableNameAndOid> hasReadableNameAndOidList, Guid aSelectedItemOid) {
        // A null or empty list clears everything. Because the Oid setter reacts only to real
        // changes, the event fires here only if something was selected before.
        if (hasReadableNameAndOidList is null || !hasReadableNameAndOidList.Any()) {
            Items = null;
            SelectedItemOid = Guid.Empty;
            Label = string.Empty;
            return;
        }

        // Items must be replaced before the selection is set, because the setter looks up the
        // selected name in Items.
        UpdateItems(hasReadableNameAndOidList);
        Label = aLabel;

        if (1 == hasReadableNameAndOidList.Count) {
            SelectedItemOid = hasReadableNameAndOidList[0].Oid;
        }
        else {
            // A requested Oid that is not in the list falls back to Guid.Empty.
            SelectedItemOid = items.Any(n => n.Oid.Equals(aSelectedItemOid)) ? aSelectedItemOid : Guid.Empty;
            if (SelectedItemOid == Guid.Empty) {
                logger.ErrorFormat("Current {0} selection was not part of the item list ({1}).", aSelectedItemOid, string.Join(", ", hasReadableNameAndOidList));
            }
        }
    }

    private void UpdateItems(IEnumerable<IHasReadableNameAndOid> hasReadableNameAndOidList) {
        var nameAndOid = new ImprovedObservableCollection<IHasReadableNameAndOid>();
        foreach (var item in hasReadableNameAndOidList) {
            // Each entry is copied into a private name and Oid pair, so the collection keeps only
            // those two values as read at this point.
            nameAndOid.Add(new HasReadableNameAndOid(item.Name, item.Oid));
        }

        Items = nameAndOid;

        // IsEnabled is derived from Items, so its change has to be announced by hand.
        this.OnPropertyChanged(nameof(IsEnabled));
    }

    public ImprovedObservableCollection<IHasReadableNameAndOid> Items {
        get => items;
        private set => this.SetValue(ref items, value, nameof(Items));
    }

    public bool IsEnabled {
        get => Items?.Count > 1;
    }

    public Guid SelectedItemOid {
        get => selectedItemOid;
        set {
            // An unchanged value returns here, so no notifications are sent and no event is
            // raised.
            if (selectedItemOid.Equals(value)) {
                return;
            }

            this.SetValue(ref selectedItemOid, value, nameof(SelectedItemOid));

            // The name is looked up only when the Oid changes, so new items with the same Oid keep
            // the earlier name.
            selectedItemName = Items?.FirstOrDefault(x => x.Oid == selectedItemOid)?.Name;
            this.OnPropertyChanged(nameof(SelectedItemName));
            this.OnPropertyChanged(nameof(SelectionPostFix));

            // Listeners receive the new Oid after the property notifications.
            SelectionHasChanged?.Invoke(this, value);
        }
    }

    public string Label {
        get => label;
        private set => this.SetValue(ref label, value, nameof(Label));
    }

    [DoNotSerializeToUi]
    public string SelectionPostFix {
        get {
            if (Items != null && Items.Count > 1) {
                return $" - {SelectedItemName}";
            }

            return string.Empty;
        }
    }

    public string SelectedItemName {
        get => selectedItemName;
    }

    /// <summary>
    /// Immutable name and Oid pair that serves as the snapshot stored in Items.
    /// </summary>
    private class HasReadableNameAndOid : IHasReadableNameAndOid {
        public HasReadableNameAndOid(string aName, Guid anOid) {
            Name = aName;
            Oid = anOid;
        }

        public string Name {
            get;
        }

        public Guid Oid {
            get;
        }
    }
}
