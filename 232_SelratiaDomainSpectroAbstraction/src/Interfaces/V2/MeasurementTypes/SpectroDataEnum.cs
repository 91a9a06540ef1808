/*
 * Kinds of spectro data. The values are explicit, and no member has the value 1.
 */
namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2.MeasurementTypes;

public enum SpectroDataEnum
{
    Single = 0,
    SciSce = 2,
}
