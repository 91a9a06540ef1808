/*
 * Converts between a CxF finish/substrate pair and an import/export sample technology. Coated on
 * BlankPaper corresponds to Offset, and Effect on Plastic to UltraViolet. All other combinations
 * have no technology going one way and fall back to defaults going the other way.
 */
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Dtos;

namespace Selratia.ImportExportTools.Infrastructure.Cxf
{
    public static class CxFPhysicalAttributes
    {
        public const string ThicknessUnitPercent = "Percent";
        

        /// <summary>
        /// Both values must match one of the two pairs. Any other combination, including either
        /// being null, returns null.
        /// </summary>
        public static ImportExportSampleTechnology? TryGetFromFinishAndSubstrateType(
            EFinishType? finishType,
            ESubstrateType? substrateType)
        {
            if (finishType == EFinishType.Coated && substrateType == ESubstrateType.BlankPaper)
            {
                return ImportExportSampleTechnology.Offset;
            }
            if (finishType == EFinishType.Effect && substrateType == ESubstrateType.Plastic)
            {
                return ImportExportSampleTechnology.UltraViolet;
            }

            return null;
        }

        /// <summary>
        /// Technologies other than Offset and UltraViolet give Other. Together with White from
        /// SubstrateTypeFromTechnology, that pair maps back to null.
        /// </summary>
        public static EFinishType FinishTypeFromTechnology(ImportExportSampleTechnology sampleTechnologyType)
        {
            if (sampleTechnologyType == ImportExportSampleTechnology.Offset)
            {
                return EFinishType.Coated;
            }
            if (sampleTechnologyType == ImportExportSampleTechnology.UltraViolet)
            {
                return EFinishType.Effect;
            }

            return EFinishType.Other;
        }

        /// <summary>
        /// The fallback is White, which TryGetFromFinishAndSubstrateType never maps to a
        /// technology.
        /// </summary>
        public static ESubstrateType SubstrateTypeFromTechnology(ImportExportSampleTechnology sampleTechnologyType)
        {
            if (sampleTechnologyType == ImportExportSampleTechnology.Offset)
            {
                return ESubstrateType.BlankPaper;
            }
            if (sampleTechnologyType == ImportExportSampleTechnology.UltraViolet)
            {
                return ESubstrateType.Plastic;
            }

            return ESubstrateType.White;
        }
    }
}
