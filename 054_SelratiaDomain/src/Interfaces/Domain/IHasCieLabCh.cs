/*
 * Exposes the color as a Lab and LCh coordinate.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IHasCieLabCh
    {
        IColorCoordLabCh LabCh { get; }
    }
}
