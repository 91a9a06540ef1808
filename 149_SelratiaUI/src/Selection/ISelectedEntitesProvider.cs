/*
 * Central holder of the selection. Its OnEntitiesSelectionUpdateEvent matches the modifier
 * delegate, so it can subscribe to modifiers. It keeps selected entities in an
 * ImprovedObservableCollection and raises CentralEntitiesSelectionEvent with the current
 * selection.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Framework.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Ui.Selection
{
    public delegate void CentralEntitiesSelectionEventHandler<T>(object source, IList<T> currentlySelected) where T : INotifyPropertyChanged, IEntity<Guid>;
    public interface ISelectedEntitesProvider<T> where T : INotifyPropertyChanged, IEntity<Guid>
    {
        ImprovedObservableCollection<T> SelectedEntities { get; }
        void OnEntitiesSelectionUpdateEvent(object sender, IList<T> newlySelected, bool removeOldSelection = true);
        event CentralEntitiesSelectionEventHandler<T> CentralEntitiesSelectionEvent;
    }
}
