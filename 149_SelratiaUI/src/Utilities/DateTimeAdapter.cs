using Selratia.Domain.Interfaces.Services;
using Selratia.Services.Time;

namespace Selratia.Ui.Utilities;

/// <summary>
/// The web UI's clock. It has the domain adapter's members but its own binding in UiBindings, so the
/// UI's time source can be swapped there without replacing the domain's IDateTimeAdapter.
/// </summary>
public interface IDateTime : IDateTimeAdapter
{
}

/// <summary>
/// Reads the system clock.
/// </summary>
public class DateTimeAdapter : SystemDateTimeAdapter, IDateTime
{
}
