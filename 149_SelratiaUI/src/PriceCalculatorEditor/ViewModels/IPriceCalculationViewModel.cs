/*
 * Price calculation view lifecycle: asynchronous initialization, saving UI values with a
 * cancellation token, and a synchronous cancel of everything.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.PriceCalculatorEditor.ViewModels;

public interface IPriceCalculationViewModel
{
    Task InitAsync();

    Task SaveUiValuesAsync(CancellationToken cancellationToken);

    void CancelAll();
}
