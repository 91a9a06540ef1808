/*
 * A search view model that also receives spectra through IMeasurementReceiver and must be
 * disposed. It exposes the search configuration, the post-processing configuration and a filter,
 * raises StartAdvancedSearch, and returns a separate custom-properties container for each entity
 * kind.
 */
using Selratia.Domain.Events;
using Selratia.Domain.Search;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

public interface ILibrarySearchViewModel : IMeasurementReceiver, IDisposable
{
    #region Properties

    SearchConfiguration SearchConfiguration { get; }
    SearchPostProcessingConfiguration SearchPostProcessingConfiguration { get; }
    SearchFilter SearchFilter { get; }

    #endregion

    #region Events

    event StartAdvancedSearchEventHandler StartAdvancedSearch;

    #endregion

    #region Methods

    /// <summary>
    /// Each of these parameterless methods returns a CustomPropertiesContainer for one entity kind.
    /// </summary>
    CustomPropertiesContainer StandardCustomPropertiesContainer();
    CustomPropertiesContainer CatalogCustomPropertiesContainer();
    CustomPropertiesContainer SampleCustomPropertiesContainer();
    CustomPropertiesContainer ResultCustomPropertiesContainer();
    CustomPropertiesContainer JobCustomPropertiesContainer();
    CustomPropertiesContainer ColorQualityCustomPropertiesContainer();
    CustomPropertiesContainer JobMeasurementCustomPropertiesContainer();
    CustomPropertiesContainer SubstrateCustomPropertiesContainer();
    CustomPropertiesContainer BrandCustomPropertiesContainer();
    CustomPropertiesContainer SkuCustomPropertiesContainer();
    /// <summary>
    /// SearchCommand is an awaitable method rather than a command object.
    /// </summary>
    Task SearchCommand();
    /// <summary>
    /// The token is optional and defaults to an uncancellable one.
    /// </summary>
    Task InitAsync(CancellationToken cancellationToken = default);

    #endregion
}
