/*
 * Describes one paint calibration sample: configuration, guid, pigment concentrations, substrate
 * index, measurement count, and remission spectra over white and over black, with used and
 * is_transparent held as uint values.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CalibrationSample
{
    public SampleConfig config;
    public nuint guid;
    public CApiSpan<ComponentConcentration> pigments;
    public int substrate_index;
    public uint used;
    public int number_of_measurements;
    public CApiSpan<double> remission_over_white;
    public CApiSpan<double> remission_over_black;
    public uint is_transparent;
}
