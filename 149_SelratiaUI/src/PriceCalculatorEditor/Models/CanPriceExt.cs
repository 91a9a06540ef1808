/*
 * Grid row that wraps a CanPrice and, once assigned, its CanData. It exposes the name, a size text
 * and an editable price, while keeping both wrapped entities out of UI serialization. Oid comes
 * from the can price's can reference and ignores writes. Assigning CanData announces Name and
 * Size, because both are derived from it.
 */
using System;
using System.ComponentModel;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.PriceCalculatorEditor.Models
{
    public class CanPriceExt : INotifyPropertyChanged, IEntity<Guid>, IHasReadableOid<Guid>
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public Guid Oid { get => CanPrice.CanReferenceOid; set { } }
        public string Name => CanData?.Name;
        /// <summary>
        /// Joins the amount and the localized dosage unit with a space. With no CanData, both parts
        /// are empty and the result is a single space.
        /// </summary>
        public string Size => $"{CanData?.TotalAmount} {TryGetDosageUnit()}";
        
        private string TryGetDosageUnit()
        {
            if(CanData is null) return string.Empty;
            // The stored dosage unit is cast to DOSAGE_UNIT so its localized literal can be looked
            // up.
            return Literals.Instance.GetEnumLiteral((DOSAGE_UNIT)CanData.DosageUnit);
        }

        public decimal? Price
        {
            get => CanPrice?.Price;
            set
            {
                // When a CanPrice exists, the value is written through without raising
                // PropertyChanged. When none exists, the value is discarded and only a Price
                // change is raised, so listeners re-read Price and get null.
                if(CanPrice is not null)
                {
                    CanPrice.Price = value;
                    return;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Price)));
            }
        }

        [DoNotSerializeToUi] public CanPrice CanPrice { get; }
        
        private CanData canData;
        [DoNotSerializeToUi]
        public CanData CanData
        {
            get => canData;
            set
            {
                canData = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Size)));
            }
        }

        public CanPriceExt(CanPrice cp) => CanPrice = cp;
    }
}
