/*
 * Lets an implementer expose its ISpectroDriver through a get-only property.
 */
using Selratia.Spectrometer.Legacy.Abstractions;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface IHasSpectroDriverForm
{
    ISpectroDriver Driver { get; }
}
