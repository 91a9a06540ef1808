/*
 * Declares loading of database models for a data browser from preview elements, from a type plus
 * Guids, or from search results. Most loads come in single and collection forms and in plain and
 * for-navigation forms. It also loads ProductionData by Guid, gives the name of a ModelBase, maps
 * an element to a LibraryElementTypeEnum, and offers a general LoadDbElementsAsync keyed by that
 * enum value.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Library.Backend.Abstractions.Enums;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Biz;

public interface IDataBrowserBizService
{
    Task<ModelBase> LoadElementAsync(IPreviewElement element, CancellationToken ct);

    Task<IReadOnlyCollection<ModelBase>> LoadElementsAsync(IReadOnlyCollection<IPreviewElement> elements, CancellationToken ct);

    Task<ModelBase> LoadElementForNavigationAsync(IPreviewElement element, CancellationToken ct);

    Task<IReadOnlyCollection<ModelBase>> LoadElementsForNavigationAsync(IReadOnlyCollection<IPreviewElement> elements, CancellationToken ct);

    /// <summary>
    /// The Type and Guid overloads let callers load records without building preview elements
    /// first.
    /// </summary>
    Task<ModelBase> LoadElementAsync(Type elementType, Guid oid, CancellationToken ct);

    Task<IReadOnlyCollection<ModelBase>> LoadElementsAsync(Type elementType, ICollection<Guid> oids, CancellationToken ct);

    Task<ModelBase> LoadElementForNavigationAsync(Type elementType, Guid oid, CancellationToken ct);

    Task<IReadOnlyCollection<ModelBase>> LoadElementsForNavigationAsync(Type elementType, ICollection<Guid> oids, CancellationToken ct);

    string GetNameFromModelBase(ModelBase modelBase);

    Task<ModelBase> LoadSearchedElementAsync(IPreviewSearchResult searchResult, CancellationToken ct);

    /// <summary>
    /// Returns a preview element rather than a ModelBase, unlike LoadSearchedElementAsync, which
    /// takes the same search result.
    /// </summary>
    Task<IPreviewElement> LoadSearchedPreviewElementAsync(IPreviewSearchResult searchResult, CancellationToken ct);

    Task<IReadOnlyCollection<ModelBase>> LoadSearchedElementsAsync(IReadOnlyCollection<IPreviewSearchResult> searchResult, CancellationToken ct);

    Task<IReadOnlyCollection<IPreviewElement>> LoadSearchedPreviewElementsAsync(IReadOnlyCollection<IPreviewSearchResult> searchResult, CancellationToken ct);

    Task<IReadOnlyCollection<ProductionData>> LoadProductionDataAsync(IReadOnlyCollection<Guid> oids, CancellationToken ct);

    Task<ProductionData> LoadProductionDataAsync(Guid oid, CancellationToken ct);

    /// <summary>
    /// Takes an untyped first element together with a Type, so the caller supplies both the element
    /// and its type.
    /// </summary>
    LibraryElementTypeEnum GetLibraryElementType(object firstElement, Type elementType);

    /// <summary>
    /// forNavigation defaults to true, so callers that omit it get the navigation form; the element
    /// kind is given as an enum value, and both Guids and search results are passed in.
    /// </summary>
    Task<IReadOnlyCollection<ModelBase>> LoadDbElementsAsync(LibraryElementTypeEnum previewElementType,
        IEnumerable<Guid> oids, IReadOnlyCollection<IPreviewSearchResult> searchResults, bool forNavigation = true,
        CancellationToken ct = default);
}
