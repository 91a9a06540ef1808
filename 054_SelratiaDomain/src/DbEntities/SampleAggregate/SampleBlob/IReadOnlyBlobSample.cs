/*
 * Sample blob fields: a classic print type and four values held as strings, such as breakdown
 * levels.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;

public interface IReadOnlyBlobSample
{
    ClassicPrintType GetClassicPrintType();
    string GetBreakdownLevels();
    string GetTargetTviValues();
    string GetTargetDensityIsoEValues();
    string GetTargetDensityIsoTValues();
}
