/*
 * Holds one sample: config, substrate index, rw and rb arrays, pig and conc arrays, weight, paste
 * and transmission flag.
 */
namespace Selratia.ScientificEngine.Abstractions
{
    public record PhysicalSampleDto(int measurements, bool has_gloss, SampleConfigDto config, int substrate_index, double[] rw, double[] rb, int pigs, 
        int[] pig, double[] conc, bool is_transmission, string name, double weight, double[] paste);
}
