/*
 * Grid row combining one price range lookup with its price group: the range bounds come from the
 * lookup, and the name and price come from the group. Changes to the lookup's RangeFrom and
 * RangeTo are relayed as this row's own PropertyChanged events through handlers registered in the
 * constructor. Editing RangeTo writes into the lookup and then runs the callback supplied by the
 * owner.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Notification;

namespace Selratia.Ui.PriceCalculatorEditor.Models
{
    public class PriceGroupRangeExt : INotifyPropertyChanged, IEntity<Guid>, IHasReadableOid<Guid>
    {
        private PriceRangeLookup RLookup;
        private PriceGroup PriceGroup;
        private Action propertyChangedCallback;
        public event PropertyChangedEventHandler PropertyChanged;
        private readonly PropertyChangedHandlerManager propertyChangedHandlerManager = new PropertyChangedHandlerManager();

        public PriceGroupRangeExt(PriceRangeLookup rLookup, PriceGroup priceGroup, Action propertyChangedCallback)
        {
            RLookup = rLookup;
            PriceGroup = priceGroup;
            // The relayed event names come from the lookup's members, which share names with this
            // class's RangeFrom and RangeTo, so listeners see the row's own properties change.
            propertyChangedHandlerManager.AddPropertyChangedHandler(RLookup, nameof(RLookup.RangeFrom), () => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RLookup.RangeFrom))));
            propertyChangedHandlerManager.AddPropertyChangedHandler(RLookup, nameof(RLookup.RangeTo), () => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RLookup.RangeTo))));
            this.propertyChangedCallback = propertyChangedCallback;
        }
        public Guid Oid { get => RLookup?.Oid ?? Guid.Empty; set { } }
        public string Name => PriceGroup?.Name;
        public decimal? RangeFrom => RLookup?.RangeFrom;
        /// <summary>
        /// A null value, or a missing lookup, is ignored and the callback does not run. Setting 10
        /// stores 10 in the lookup and then invokes the callback once.
        /// </summary>
        public decimal? RangeTo { get => RLookup?.RangeTo; set { if(RLookup is not null && value is not null) { RLookup.RangeTo = value.Value; propertyChangedCallback?.Invoke(); } } }
        public decimal? Price => PriceGroup.Price;
    }
}
