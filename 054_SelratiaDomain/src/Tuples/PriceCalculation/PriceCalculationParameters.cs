/*
 * Mutable bundle of the inputs a price calculation needs: target quantity unit, dealer margin,
 * collection and shade text, can and colorant set references, and the price list. Each constructor
 * argument maps straight to a property. The Guid parameters canReference and colorantSetReference
 * end up in Can and ColorantSet.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;

namespace Selratia.Domain.Tuples.PriceCalculation
{
    public class PriceCalculationParameters
    {
        public PriceCalculationParameters(
            PriceCalculationFormulationType targetQuantityUnitEnum,
            DealerMargin dealerMargin,
            string collection,
            string shade,
            System.Guid canReference,
            System.Guid colorantSetReference,
            PriceList priceList)
        {
            TargetQuantityUnitEnum = targetQuantityUnitEnum;
            DealerMargin = dealerMargin;
            Collection = collection;
            Shade = shade;
            Can = canReference;
            ColorantSet = colorantSetReference;
            PriceList = priceList;
        }

        public PriceCalculationFormulationType TargetQuantityUnitEnum { get; set; }

        public DealerMargin DealerMargin { get; set; }

        public string Collection { get; set; }

        public string Shade { get; set; }

        public System.Guid Can { get; set; }

        public System.Guid ColorantSet { get; set; }

        public PriceList PriceList { get; set; }
    }
}
