/*
 * Declares creation of print-job sequence metadata, either fully specified or empty. The static
 * usings bring PrintSubstrateEnum and PrintingModulationEnum into scope unqualified.
 */
using static Selratia.Domain.Constants.PrintSubstrate;
using static Selratia.Domain.Constants.PrintingModulation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobSequenceMetaDataPrintFactory : IEntityFactoryBase<JobSequenceMetaDataPrint>
    {
        /// <summary>
        /// Patch width and height may be null, while both gaps are required doubles.
        /// </summary>
        JobSequenceMetaDataPrint Create(string name, int rowSize, double? patchWidth, double? patchHeight, double patchGapX,
            double patchGapY, PrintSubstrateEnum substrateClassification, PrintingModulationEnum modulation);
        JobSequenceMetaDataPrint CreateEmpty();
    }
}
