/*
 * Wires the per-result load and save handlers into two generic pipelines for any Result subtype.
 * Each constructor takes its handlers as parameters and passes them to the base class as one
 * array, so the array order is the order in which the base receives them.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.ResultHandler
{
    /// <summary>
    /// The template handler comes after the calculation, combinatorics, expert system and
    /// formulation handlers, and before the sample and colorant set name handlers.
    /// </summary>
    public class ResultLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
        where TEntity : Result
    {
        public ResultLoadPipeline(
            LoadCalculationParametersHandler<TEntity> loadCalculationParametersHandler, 
            LoadCombinatoricsParametersHandler<TEntity> loadCombinatoricsParametersHandler,
            LoadExpertSystemParametersHandler<TEntity> loadExpertSystemParametersHandler,
            LoadResultFormulationParametersHandler<TEntity> loadResultFormulationParametersHandler,
            LoadTemplateDataHandler<TEntity> templateDataHandler,
            LoadSampleHandler<TEntity> loadSampleHandler,
            LoadResultColorantSetNameHandler<TEntity> loadResultColorantSetNameHandler)
            : base(new GenericHandler<TEntity>[] { 
                loadCalculationParametersHandler, 
                loadCombinatoricsParametersHandler, 
                loadExpertSystemParametersHandler,
                loadResultFormulationParametersHandler,
                templateDataHandler,
                loadSampleHandler,
                loadResultColorantSetNameHandler
            })
        {
        }
    }

    /// <summary>
    /// The six save handlers mirror the first six load handlers in the same order; no save step
    /// here matches LoadResultColorantSetNameHandler.
    /// </summary>
    public class ResultSavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : Result
    {
        public ResultSavePipeline(
            SaveCalculationParametersHandler<TEntity> saveCalculationParametersHandler,
            SaveCombinatoricsParametersHandler<TEntity> saveCombinatoricsParametersHandler,
            SaveExpertSystemParametersHandler<TEntity> saveExpertSystemParametersHandler,
            SaveResultFormulationParametersHandler<TEntity> saveResultFormulationParametersHandler,
            SaveTemplateDataHandler<TEntity> saveTemplateDataHandler,
            SaveSampleHandler<TEntity> saveSampleHandler)
            : base(new GenericHandler<TEntity>[] { 
                saveCalculationParametersHandler,
                saveCombinatoricsParametersHandler,
                saveExpertSystemParametersHandler,
                saveResultFormulationParametersHandler,
                saveTemplateDataHandler,
                saveSampleHandler
            })
        {
        }
    }
}
