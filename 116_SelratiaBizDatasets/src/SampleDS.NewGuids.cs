using Selratia.Framework.SequentialGuids;

namespace Selratia.Biz.Datasets {
    // Hand-kept: new identifiers for a copied sample data set.
    public partial class SampleDS {
        // Gives every row a new sequential OID, as SampleBO.CreateNewGuids does; the
        // relations cascade the new parent keys to the child rows.
        public void CreateNewGuids() {
            foreach (SampleRow r in Sample) r.Sample_OID = SequentialGuidCreator.NewGuid();
            foreach (Sample_SpectrumRow r in Sample_Spectrum) r.Sample_Spectrum_OID = SequentialGuidCreator.NewGuid();
            foreach (SpectrumRow r in Spectrum) r.Spectrum_OID = SequentialGuidCreator.NewGuid();
            foreach (SolidRecipeRow r in SolidRecipe) r.SolidRecipe_OID = SequentialGuidCreator.NewGuid();
            foreach (Sample_LimitsRow r in Sample_Limits) r.Sample_Limits_OID = SequentialGuidCreator.NewGuid();
            foreach (Folder_SampleRow r in Folder_Sample) r.Folder_Sample_OID = SequentialGuidCreator.NewGuid();
            foreach (IngredientCalibrationRow r in IngredientCalibration) r.IngredientCalibration_OID = SequentialGuidCreator.NewGuid();
        }
    }
}
