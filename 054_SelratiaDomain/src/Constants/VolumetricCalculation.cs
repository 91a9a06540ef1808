
/*
 * Packs a ScientificEngineModel value and a volumetric flag into one integer and reads each back
 * out.
 */
namespace Selratia.Domain.Constants
{
    public static class VolumetricCalculation
    {
        public const int VolumetricOpticalDataFlag = 2;

        public static int GetNewBitVector(ScientificEngineModel scientificEngineModel, bool volumetric)
        {
            var bitVecOes = (int) scientificEngineModel;
            // Example: a model whose value is 1 with volumetric true gives 1 | 2 = 3.
            if(volumetric) bitVecOes |= VolumetricOpticalDataFlag;
            return bitVecOes;
        }

        public static ScientificEngineModel GetScientificEngineModelFromBitVector(int? bitVector)
        {
            if (!bitVector.HasValue)
                return ScientificEngineModel.Na;
            // Clearing the flag bit recovers the model: 3 & ~2 = 1; null yields Na.
            return (ScientificEngineModel) (bitVector.Value & ~VolumetricOpticalDataFlag);
        }

        public static bool IsModelVolumetric(int? bitVector)
        {
            if (!bitVector.HasValue)
                return false;
            return (bitVector.Value & VolumetricOpticalDataFlag) == VolumetricOpticalDataFlag;
        }
    }
}
