/*
 * Implements both recipe adapter interfaces as a pass-through. The sample and
 * formulation-parameter methods hand back the working object they receive, unchanged. The web
 * service lookup yields null and sending yields false, so no recipe is fetched or sent here.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Factory = Selratia.Domain.Abstractions.Factory.ServiceLocator;
namespace ExternalRecipe.Talmevia.Adapter.NewSimplified
{
    public class TalmeviaDefaultAdapter : ITalmeviaPhysicalSolidRcpAdapter, IPhysicalSampleEditorSolidRecipeAdapter
    {
        #region Fields
        private static readonly IColibriLogger Log = Factory.ObjectFactory.CreateLogger(typeof(TalmeviaDefaultAdapter));
        #endregion

        public TalmeviaDefaultAdapter()
        {
            Log.Info("TalmeviaManilaNaturnsRcpAdapter c'tor -> calling also c'tor of: TalmeviaSchaanRcpAdapter");
        }

        /// <summary>
        /// Returns the working sample as given; the result, formulation parameters and colorant set
        /// are not read.
        /// </summary>
        public SampleDS GetPhysicalSample(SampleDS workingPhysicalSample, ResultDS result, FormulationParametersDS formulationParameters, ColorantSetDS colorantSet)
        {
            return workingPhysicalSample;
        }

        public FormulationParametersDS GetFormulationParameters(FormulationParametersDS workingFormulationParameters, ResultDS.ResultRow resultRow)
        {
            return workingFormulationParameters;
        }

        /// <summary>
        /// Returns null for every key, batch and configuration name, so callers receive no recipe.
        /// </summary>
        public TalmeviaRecipe GetRecipeFromWebservice18(string key, string batchId = null, string userConfigurationName = null)
        {
            return null;
        }

        /// <summary>
        /// Returns false without sending anything, whatever showUi is.
        /// </summary>
        public bool SendRecipe18(TalmeviaRecipe talmeviaRecipe, bool showUi = true)
        {
            return false;
        }
    }
}
