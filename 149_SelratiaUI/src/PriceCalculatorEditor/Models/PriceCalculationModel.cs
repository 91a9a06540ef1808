/*
 * Immutable pairing of a price calculation settings type with the display name shown for it; both
 * are fixed at construction.
 */
using Selratia.Domain;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants;

namespace Selratia.Ui.PriceCalculatorEditor.Models
{
    public class PriceCalculationModel : NotifyingObject, IPriceCalculationModel
    {
        public PriceCalculationModel(PriceCalculationSettingsTypeEnum typeEnum, string displayName)
        {
            TypeEnum = typeEnum;
            DisplayName = displayName;
        }

        public PriceCalculationSettingsTypeEnum TypeEnum { get; }
        public string DisplayName { get; }
    }
}
