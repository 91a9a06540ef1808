/*
 * Whether a shade is the original or a clone; Original is the default 0.
 */
namespace Selratia.ColorHub.Domain.ShadeAggregate;

public enum ShadeStatus
{
    Original = 0,
    Clone,
}
