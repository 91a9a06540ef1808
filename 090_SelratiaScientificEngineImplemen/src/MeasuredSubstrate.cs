/*
 * Measured substrate data: the measurement type, gloss and metallic-mirror flags held as uint
 * values, a soak percentage and the two double spans rw and rb.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct MeasuredSubstrate
{
    public MeasurementType measurement_type;
    public uint has_gloss;
    public uint is_metallic_mirror;
    public double soak_percentage;
    public CApiSpan<double> rw;
    public CApiSpan<double> rb;
}
