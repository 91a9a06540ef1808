/*
 * Refreshes a view from a selection; the method's signature matches
 * CentralEntitiesSelectionEventHandler, so it can be attached directly to that event.
 */
using Selratia.Domain.Abstractions.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Ui.Selection
{
    public interface ISelectedEntitiesDisplayer<T> where T : INotifyPropertyChanged, IEntity<Guid>
    {
        void UpdateViewWithSelections(object source, IList<T> selectedEntities);
    }
}
