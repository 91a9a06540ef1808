/*
 * Physical sample record: measurement count, gloss and transmission uint flags, config, substrate
 * index, rw and rb spans, pigs with the pig and conc spans, a name, a weight and paste amounts.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct PhysicalSample
{
    public int measurements;
    public uint has_gloss;
    public SampleConfig config;
    public int substrate_index;
    public CApiSpan<double> rw;
    public CApiSpan<double> rb;
    public int pigs;
    public CApiSpan<int> pig;
    public CApiSpan<double> conc;
    public uint is_transmission;
    public nuint name;
    public double weight;
    public CApiSpan<double> paste;
}
