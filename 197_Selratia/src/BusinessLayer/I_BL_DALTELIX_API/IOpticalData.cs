#region USING DIRECTIVES
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.ScientificEngine.Abstractions;

#endregion

namespace Selratia.BusinessLayer.I_BL_DALTELIX_API
{
    /// <summary>
    /// Optical data for one ingredient under one spectrum condition; Init must run before the other
    /// members are used.
    /// </summary>
    public interface IOpticalData
    {
        #region Methods
        #region GetSet Properties
                    
            /// <summary>
            /// Binds this instance to an ingredient row and a spectrum conditions row.
            /// </summary>
            void Init(ColorantSetDS.IngredientRow ingredientRow, SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow);

            /// <summary>
            /// Standard deviation arrays are jagged, and each comes in gravimetric and volumetric
            /// forms.
            /// </summary>
            double[][] StDevOmega6Gravimetric { get; }
            double[][] StDevOmega16Gravimetric { get; }
            double[][] StDevTau6Gravimetric { get; }
            double[][] StDevTau16Gravimetric { get; }
            /// <summary>
            /// The volumetric getters are marked DebuggerStepThrough, so the debugger steps over
            /// them.
            /// </summary>
            double[][] StDevOmega6Volumetric
            {
                [System.Diagnostics.DebuggerStepThrough] get;
            }
            double[][] StDevOmega16Volumetric
            {
                [System.Diagnostics.DebuggerStepThrough] get;
            }
            double[][] StDevTau6Volumetric
            {
                [System.Diagnostics.DebuggerStepThrough] get;
            }
            double[][] StDevTau16Volumetric
            {
                [System.Diagnostics.DebuggerStepThrough] get;
            }

            /// <summary>
            /// Per-sample calibration fit results, one array for each measuring basis.
            /// </summary>
            CalibrationSampleFitDto[] CalibrationSampleFitGravimetric { get; }

            CalibrationSampleFitDto[] CalibrationSampleFitVolumetric { get; }

            int Count { get; }
        #endregion

        /// <summary>
        /// Each check depends on both the engine model and the measuring basis, gravimetric or
        /// volumetric.
        /// </summary>
        bool HasData(ScientificEngineModel scientificEngineModel, bool volumetric);
        bool HasMultiFluxData(bool volumetric);
        ColorantSetDS.OpticalDataRow GetOpticalDataRow(ScientificEngineModel scientificEngineModel, bool volumetric);
        /// <summary>
        /// Returns the highest engine model for which data exists on the chosen basis.
        /// </summary>
        ScientificEngineModel GetHighestPossibleModel(bool volumetric);
        bool IsOpticalDataWithDefaultRefractiveIndex(ScientificEngineModel theScientificEngineModel, bool volumetric);
        /// <summary>
        /// Checks that every ingredient used in the calibration samples has optical data for the
        /// given model and basis.
        /// </summary>
        bool CheckOpticalDataOfUsedIngredients(CalibrationSampleBO       calibrationSamples,
                                               ScientificEngineModel     scientificEngineModel,
                                               bool                      volumetric);
        /// <summary>
        /// takes the values from calibration samples and tries to calculate the 2-flux or MDM optical data.<br />
        /// The result will be stored in the relevant location:
        /// - Table Selratia_main.DBO.CST_TAU_OMEGA_COEFFICIENT if MDM volumetric optical data<br />
        /// - Table Selratia_main.DBO.CST_TAU_OMEGA_COEFF_GRAV if MDM gravimetric optical data<br />
        /// - Table Selratia_main.DBO.CST_OPTICAL_DATA for 2-flux optical data
        /// </summary>
        /// <param name="scientificEngineModel"></param>
        /// <param name="volumetric"></param>
        string CalcOpticalDataVolumetricAndGravimetric(CalibrationSampleBO       calibrationSamples,
                                                       SampleBO                  backingBo,
                                                       OpticalDataUserInput      userInput,
                                                       OPTICAL_DATA_MODE         opticalDataMode,
                                                       ScientificEngineModel     scientificEngineModel,
                                                       OptDatGraVolMode          optDatMode);

        /// <summary>
        /// determines whether the refractive index is equal to the standard default values.
        /// </summary>
        /// <param name="br">a double[] containing the refractive indices for all lambda values.</param>
        /// <returns></returns>
        bool IsRefractiveIndexDefaultValues(double[] br);
        #endregion
    }
}
