/*
 * Grid row exposing a CollectionShadeLookup's collection, shade and chosen price group. It reads
 * through to the wrapped lookup and writes back into it when a lookup is set. Oid falls back to
 * Guid.Empty when there is no lookup and ignores writes.
 */
using System;
using System.ComponentModel;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Ui.PriceCalculatorEditor.Models
{
    public class CollectionShadeLookupExt : INotifyPropertyChanged, IEntity<Guid>, IHasReadableOid<Guid>
    {
        public Guid Oid { get => CSLookup?.Oid ?? Guid.Empty; set { } }
        public string Collection { get => CSLookup?.Collection; set { if(CSLookup is not null) CSLookup.Collection = value; } }
        public string Shade { get => CSLookup?.Shade; set { if(CSLookup is not null) CSLookup.Shade = value; } }
        public Guid? SelectedOption 
        { 
            get => CSLookup?.PriceGroupOid;
            set 
            {
                // A null selection is ignored, so this setter can change the lookup's price group
                // but not clear it. The lookup is written only when the value differs.
                if(!value.HasValue) return;
                if(CSLookup.PriceGroupOid != value) CSLookup.PriceGroupOid = value.Value;
            }
        }
        [DoNotSerializeToUi] public CollectionShadeLookup CSLookup { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises Collection and Shade changes so listeners re-read them after the wrapped lookup's
        /// fields were changed outside these setters.
        /// </summary>
        public void OnSelectedFromLibrary()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Collection)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Shade)));
        }
    }
}
