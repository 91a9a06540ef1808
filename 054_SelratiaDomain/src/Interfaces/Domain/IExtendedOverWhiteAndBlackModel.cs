/*
 * Over-white/over-black model that also carries the editable attributes of the measurement.
 */
using Selratia.Domain.Tuples.Measurements;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IExtendedOverWhiteAndBlackModel : IOverWhiteAndBlackModel
    {
        MeasurementEditableAttributesModel EditableAttributes { get; }
    }
}
