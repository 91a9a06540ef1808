/*
 * Pairs one parent row item with the grid options for its nested grid, so each row can carry its
 * own sub-grid. It has its own Guid identity, and its two main properties serialize under the
 * names subGridOptions and data.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using Newtonsoft.Json;
using System;

namespace Selratia.Ui.Grid.uiGrid
{
    public class SubGridData<T, U> : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
        where T : NotifyingObject, IEntity<Guid>
        where U : NotifyingObject, IEntity<Guid>
    {
        public SubGridData(T data, GridOptions<U> options)
        {
            Data = data;
            SubGridOptions = options;
            // Creates a new sequential Guid on each construction, so two wrappers around the same
            // Data still get different Oids. The Oid is never taken from Data.
            Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
        }

        private GridOptions<U> subGridOptions;
        [JsonProperty(PropertyName = "subGridOptions")]
        public GridOptions<U> SubGridOptions
        {
            get
            {
                return subGridOptions;
            }
            set
            {
                SetValue(ref subGridOptions, value);
            }
        }

        private T data;
        [JsonProperty(PropertyName = "data")]
        public T Data
        {
            get
            {
                return data;
            }
            set
            {
                SetValue(ref data, value);
            }
        }

        /// <summary>
        /// An auto-property, so assigning Oid later bypasses SetValue.
        /// </summary>
        public Guid Oid { get; set; }
    }
}
