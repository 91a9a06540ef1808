/*
 * Eight kinds of price calculation settings, implicitly numbered 0 to 7.
 */
namespace Selratia.Domain.Constants;


public enum PriceCalculationSettingsTypeEnum
{
    PriceListUserGroups,
    PriceList,
    Prices,
    CanSizes,
    PriceGroups,
    CollectionShadeLookups,
    DealerUserGroups,
    PriceRangeLookups,
}
