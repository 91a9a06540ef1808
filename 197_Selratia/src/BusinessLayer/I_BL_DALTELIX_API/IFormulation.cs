/*
 * Contract for formulation steps on samples: adjusting thickness, computing batches, batch
 * additions, and solids. Most steps have overloads for both business-object and dataset forms, and
 * a volumetric flag switches between volumetric and gravimetric handling.
 */
#region USING DIRECTIVES
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
#endregion

namespace Selratia.BusinessLayer.I_BL_DALTELIX_API
{
    public interface IFormulation
    {

        #region Methods

        #region AdjustThickness

        void AdjustThickness(
            SampleBO sample, FormulationParametersDS formulationParameters);

        /// <summary>
        /// The dataset overload also needs the particular SampleRow to act on, because a SampleDS
        /// can hold several rows.
        /// </summary>
        void AdjustThickness(
            SampleDS sample,
            SampleDS.SampleRow sampleRow,
            FormulationParametersDS formulationParameters);

        #endregion
        #region Calculate

        void CalculateBatch(
            SampleBO samples,
            FormulationParametersBO fP,
            bool isVolumetric);

        void CalculateBatch(
            SampleDS       samples,
            FormulationParametersDS fP,
            bool isVolumetric);

        /// <summary>
        /// This combines an existing physical sample with a corrected recipe, using formulation
        /// parameters.
        /// </summary>
        void CalculateBatchAddition(
            SampleBO physicalSample,
            SampleBO correctedRecipe,
            FormulationParametersBO fP);

        void CalculateSolids(
            SampleBO sample,
            FormulationParametersBO formulationParameters,
            bool isVolumetric);

        #endregion
        #endregion
    }
}
