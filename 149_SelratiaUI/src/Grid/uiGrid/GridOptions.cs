/*
 * The concrete, sealed grid options type. It passes the columns to the base class and keeps the
 * rows in a backing field written through SetValue.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Framework.Collections;
using Newtonsoft.Json;
using ObriLin.Core.Sync;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Selratia.Ui.Grid.uiGrid
{
    [IgnoreChangesOnMissingProperties]
    public sealed class GridOptions<T> : GenericAbstractGridOptions<T> where T : INotifyPropertyChanged, IEntity<Guid>
    {
        /// <summary>
        /// No null check is made on data here. The absorbency provider substitutes an empty
        /// collection before calling this constructor.
        /// </summary>
        public GridOptions(ObservableCollection<ColumnDefiniton> columnDefinitions, ImprovedObservableCollection<T> data)
            : base(columnDefinitions)
        {
            this.data = data;
        }




        private ImprovedObservableCollection<T> privateData;
        public override ImprovedObservableCollection<T> data
        {
            get
            {
                return privateData;
            }
            set
            {
                SetValue(ref privateData, value);
            }
        }
    }
}
