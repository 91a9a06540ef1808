using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples.ColorRationalization;
using Selratia.Domain.Tuples.KMeans;

namespace Selratia.Domain.Interfaces.Services.ColorRationalization
{
    /// <summary>
    /// Palette rationalization. Searches standards, clusters them into prediction data, picks a
    /// replacement standard per cluster, then rewrites the designs that use the replaced standards.
    /// </summary>
    public interface IColorRationalizationBizService
    {
        /// <summary>
        /// Get a list of products by a certain given search
        /// </summary>
        /// <param name="searchName">Search name</param>
        /// <param name="folderOids">List of folder</param>
        /// <param name="searchProperties">Search properties e.g. "Lab", "HexValue"</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <param name="searchOnlyApproved">If true then we search only on approved standards</param>
        Task<IList<SearchResult>> GetSearchResultsAsync(string searchName, ICollection<Guid> folderOids, List<SearchProperty> searchProperties, CancellationToken cancellationToken, bool searchOnlyApproved = true);

        /// <summary>
        /// Get prediction data by search result including replacement standard results
        /// </summary>
        /// <param name="samples">Full Standards including sample body</param>
        /// <param name="numOfClusters">Cluster size</param>
        /// <param name="deltaEToVirtualCentroid">Replacement standard delta E to the virutal centroid</param>
        /// <param name="deltaEToReplacementStandard">Original standard delta E in regard to the replacement standard</param>
        /// <returns>List of prediction data entities including calculated replacement standard results</returns>
        IList<PredictionData> GetPredictionData(IList<Standard> samples, int? numOfClusters, double? deltaEToVirtualCentroid, double? deltaEToReplacementStandard);

        /// <summary>
        /// Get a relation between original standard oid and replacement standard oid
        /// </summary>
        /// <param name="predictionDataList">List of all prediction data</param>
        /// <returns>Original standard and replacement standard oid relation</returns>
        Dictionary<System.Guid, System.Guid> GetOriginalAndReplacementStandardOidDictionary(IList<PredictionData> predictionDataList);

        /// <summary>
        /// Returns a list of designs containing a given search result.
        /// </summary>
        /// <param name="searchResult">Given search result</param>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>List of desings containing the given search result</returns>
        Task<IList<Design>> GetDesignsContainingSearchResultAsync(SearchResult searchResult, CancellationToken cancellationToken);

        /// <summary>
        /// Get a list of color rationalization items depending on a given list of search results. 
        /// </summary>
        /// <param name="searchResults">List of search results</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <returns>List of color rationalization items</returns>
        Task<List<ColorRationalizationItem>> GetColorRationalizationItemsFromSearchResultsAsync(IList<SearchResult> searchResults, CancellationToken cancellationToken);

        /// <summary>
        /// Update color rationalization items with replacement standard information like name, opticdataset oid
        /// </summary>
        /// <param name="predictionDataList">List of all prediction data</param>
        /// <param name="items">Color rationalization</param>
        void UpdateColorRationalizationItemsWithReplacementStandardInfo(IList<PredictionData> predictionDataList, IList<ColorRationalizationItem> items);

        /// <summary>
        /// Searches for all relevant designs that contains the search result oids
        /// </summary>
        /// <param name="colorRationalizationItems">Color rationalization items which where set up using a clustering from an imported sample</param>
        /// <returns>All relevant design oids</returns>
        System.Collections.Generic.HashSet<System.Guid> GetRelevantDesignOids(IList<ColorRationalizationItem> colorRationalizationItems);


        /// <summary>
        /// Get designs by using a given list of design guids. 
        /// </summary>
        /// <param name="relevantDesignOids">List of all design guids</param>
        /// <param name="ct">CancellationToken in order to cancel the operation</param>
        /// <returns>A list of designs</returns>
        Task<IList<Design>> GetDesignsByOidsAsync(HashSet<System.Guid> relevantDesignOids, CancellationToken ct);

        /// <summary>
        /// Replace all occurrences of search result guids like original standard oid or calibration sample oid with the replacement standard guid oid. (Deprecated: do not use this for new features)
        /// </summary>
        /// <param name="designs">Designs to update</param>
        /// <param name="colorRationalizationItems">List of color rationalization items</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <returns>Task</returns>
        Task ReplaceStandardOidsOnDesignsAsync(IList<Design> designs, IList<ColorRationalizationItem> colorRationalizationItems, CancellationToken cancellationToken);

        /// <summary>
        /// Save designs. 
        /// </summary>
        /// <param name="designs">Designs to save</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        Task SaveDesignsAsync(IList<Design> designs, CancellationToken cancellationToken);

        /// <summary>
        /// Update folder and status of replaced standards
        /// </summary>
        /// <param name="colorRationalizationItems">List of color rationalization items</param>
        /// <param name="destinationFolderOid">destination folder oid</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <returns>Task</returns>
        Task UpdateFolderAndStatusOfReplacedStandardsAsync(IList<ColorRationalizationItem> colorRationalizationItems, Guid? destinationFolderOid, CancellationToken cancellationToken);
    }
}
