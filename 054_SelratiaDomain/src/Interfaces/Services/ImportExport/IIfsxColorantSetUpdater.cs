using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Tuples;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Ifsx colorant set updater service
    /// </summary>
    public interface IIfsxColorantSetUpdater
    {
        /// <summary>
        /// Updates a colorant set and its data automatically by updating some parameters and recalculating the optical data.
        /// </summary>
        /// <param name="origColorantSet">Existing colorant set with data</param>
        /// <param name="importedColorantSet">Imported colorant set with all configurations</param>
        /// <param name="persistDataInDb">Persist the colorant set, optical data and so on</param>
        /// <param name="calculateOpticalData">Calculate optical data independent of the existing data</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        Task<ColorantSet?> UpdateColorantSetAutomaticallyAsync(ColorantSet origColorantSet, ColorantSet importedColorantSet, bool persistDataInDb, bool calculateOpticalData, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Updated existing colorant set with a given update ingredient tuple.
        /// </summary>
        /// <param name="origColorantSet">Existing colorant set with data</param>
        /// <param name="importedColorantSet">Imported colorant set with all configurations</param>
        /// <param name="updateIngredientWrappers">List unique pairs of original ingredient to the new configured ingredient</param>
        /// <param name="persistDataInDb">Persist the colorant set, optical data and so on</param>
        /// <param name="calculateOpticalData">Calculate optical data independent of the existing data</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        Task<ColorantSet?> UpdateColorantSetManuallyAsync(ColorantSet origColorantSet, ColorantSet importedColorantSet, List<UpdateIngredientWrapper> updateIngredientWrappers, bool persistDataInDb, bool calculateOpticalData, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Get list of unique pairs of original ingredient to the new configured ingredient
        /// </summary>
        /// <param name="origColorantSet">Existing colorant set with data</param>
        /// <param name="importedColorantSet">Imported colorant set with all configurations</param>
        /// <returns>List of unique pairs of original ingredient to the new configured ingredient</returns>
        List<UpdateIngredientWrapper> GetConfiguration(ColorantSet origColorantSet, ColorantSet importedColorantSet);
    }
}
