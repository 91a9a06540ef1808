/*
 * Adds typed row data to the shared grid settings, limited to items that raise property changes
 * and have a Guid identity. The data property is abstract, so the concrete class decides how rows
 * are stored.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Framework.Collections;

namespace Selratia.Ui.Grid.uiGrid
{
    public abstract class GenericAbstractGridOptions<T> : AbstractGridOptionsBase, IGenericGridOptions<T>
        where T : INotifyPropertyChanged, IEntity<Guid>
    {
        public abstract ImprovedObservableCollection<T> data { get; set; }

        protected GenericAbstractGridOptions(ObservableCollection<ColumnDefiniton> columnDefinitions)
            : base(columnDefinitions)
        {
            columnDefs = columnDefinitions;
        }
    }
}
