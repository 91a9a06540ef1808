namespace Selratia.Produce.ProductionAssessment.Services.Interfaces;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

/// <summary>
/// Responsible for sample assessment settings for the current user.
/// </summary>
public interface IAssessmentSettingsService
{
    /// <summary>
    /// Gets the assessment settings asynchronously.
    /// </summary>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The assessment settings</returns>
    Task<IAssessmentSettings> GetSettingsAsync(CancellationToken ct);

    /// <summary>
    /// Loads the cell settings for current user.
    /// </summary>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A list of <see cref="SampleAssessmentCellSettings"/></returns>
    Task<IEnumerable<SampleAssessmentCellSettings>> LoadCellSettingsForCurrentUserAsync(CancellationToken ct);

    /// <summary>
    /// Saves cell settings for the current user.
    /// </summary>
    /// <param name="cellSettings">The cell settings to save.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>success info</returns>
    Task<bool> SaveCellSettingsForCurrentUserAsync(IList<SampleAssessmentCellSettings> cellSettings, CancellationToken ct);

    /// <summary>
    /// Loads the recipe cell settings for current user.
    /// </summary>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A list of <see cref="SampleAssessmentCellSettings"/> for recipe columns.</returns>
    Task<IEnumerable<SampleAssessmentCellSettings>> LoadRecipeCellSettingsForCurrentUserAsync(CancellationToken ct);

    /// <summary>
    /// Saves recipe cell settings for the current user.
    /// </summary>
    /// <param name="cellSettings">The recipe cell settings to save.</param>
    /// <param name="ct">The cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>success info</returns>
    Task<bool> SaveRecipeCellSettingsForCurrentUserAsync(IList<SampleAssessmentCellSettings> cellSettings, CancellationToken ct);
}
