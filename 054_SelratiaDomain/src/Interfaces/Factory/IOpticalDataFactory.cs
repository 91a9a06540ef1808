/*
 * Declares building OpticalData from parallel arrays and model settings, copying it from a
 * read-only view, or creating it without arguments.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IOpticalDataFactory
    {
        /// <summary>
        /// Takes eight separate double arrays plus the engine model, a volumetric flag and a
        /// SpectrumCondition.
        /// </summary>
        OpticalData Create(double[] omegaArray, double[] tauArray, double[] brArray, double[] param0Array, 
            double[] param1Array, double[] param2Array, double[] param3Array, double[] param4Array, ScientificEngineModel scientificEngineModel,
            bool volumetric, SpectrumCondition spectrumCondition);

        OpticalData Copy(IReadOnlyOpticalData opticalData);
        OpticalData CreateOpticalData();
    }
}
