/*
 * Builds JobSequenceMetaDataPrint objects with new, not through EntityFactoryBase, either from
 * given print layout values or with every property left at its default.
 */
using static Selratia.Domain.Constants.PrintingModulation;
using static Selratia.Domain.Constants.PrintSubstrate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobSequenceMetaDataPrintFactory : IJobSequenceMetaDataPrintFactory
{
    /// <summary>
    /// rowSize is stored as NumberOfRows. Patch width and height may be null, but both gaps must be
    /// given; the two enum values go to the Iso126472 properties unchanged, with no range or
    /// consistency check.
    /// </summary>
    public JobSequenceMetaDataPrint Create(string name, int rowSize, double? patchWidth, double? patchHeight, double patchGapX, double patchGapY, PrintSubstrateEnum iso126472Substrate, PrintingModulationEnum iso126472PeriodScreenPrinting)
    {
        return new JobSequenceMetaDataPrint
        {
            Name = name,
            NumberOfRows = rowSize,
            PatchWidth = patchWidth,
            PatchHeight = patchHeight,
            PatchGapX = patchGapX,
            PatchGapY = patchGapY,
            Iso126472SubstrateType = iso126472Substrate,
            Iso126472Periodic = iso126472PeriodScreenPrinting
        };
    }

    public JobSequenceMetaDataPrint CreateEmpty()
    {
        // Only the object initialiser's defaults apply here; no name, rows or patch sizes are set.
        return new JobSequenceMetaDataPrint();
    }
}
