/*
 * Declares extra appearance data for a measurement: graininess, coarseness, flop, gloss,
 * brilliance and sparkle values per angle, together with its Sample_Spectrum_ExtRow.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface ISpectrumMeasExtension
    {
        double Graininess { get; }
        double Coarseness { get; }
        double DiffuseCoarseness { get; }
        double Flop { get; }
        double Gloss { get; set; }
        double BrillianceIndex { get; set; }
        ISparkleValues GetSparkleValues(int angle);
        SampleDS.Sample_Spectrum_ExtRow DataRow { get; }
    }
}
