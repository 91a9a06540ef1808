/*
 * Lets a component announce a new selection of Guid-keyed, change-notifying entities through an
 * event. The removeOldSelection parameter defaults to true, so a caller that omits it asks for the
 * old selection to be replaced rather than kept.
 */
using Selratia.Domain.Abstractions.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Ui.Selection
{
    public delegate void EntitiesSelectionUpdateEventHandler<T>(object sender, IList<T> newlySelected, bool removeOldSelection = true) where T : INotifyPropertyChanged, IEntity<Guid>;

    public interface IEntitiesSelectionModifier<T> where T : INotifyPropertyChanged, IEntity<Guid>
    {
        event EntitiesSelectionUpdateEventHandler<T> EntitiesSelectionUpdateEvent;
    }
}
