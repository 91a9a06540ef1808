/*
 * Pairs a price calculation settings type with the name displayed for it.
 */
using Selratia.Domain.Constants;

namespace Selratia.Ui.PriceCalculatorEditor.Models;

public interface IPriceCalculationModel
{
    PriceCalculationSettingsTypeEnum TypeEnum { get; }
    string DisplayName { get; }
}
