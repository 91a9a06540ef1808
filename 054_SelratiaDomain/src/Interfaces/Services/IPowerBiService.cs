namespace Selratia.Domain.Interfaces.Services
{
    /// <summary>
    /// Defines methods for embedding Power BI reports and dashboards into a WPF application.
    /// </summary>
    public interface IPowerBiService
    {
        /// <summary>
        /// Checks whether the report specified in the <see cref="EmbeddingConfig"/> is available.
        /// </summary>
        /// <param name="cancellationToken">An optional <see cref="CancellationToken"/>.</param>
        /// <returns>A <see cref="Task{Tuple(Boolean, String)}"/> for the asynchronous operation. True indicates that the report is available.</returns>
        Task<Tuple<bool, string?>> IsReportAvailableAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Creates a new <see cref="EmbeddingConfig"/> based on the application defaults.
        /// </summary>
        /// <param name="cancellationToken">An optional <see cref="CancellationToken"/>.</param>
        /// <returns>A <see cref="Task{EmbeddingConfig}"/> representing the asynchronous operation.</returns>
        Task<EmbeddingConfig> CreateReportEmbeddingConfigByDefaultsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Creates an <see cref="EmbeddingConfig"/> based on the application defaults and makes sure to set a valid report id.
        /// </summary>
        /// <param name="cancellationToken">An optional <see cref="CancellationToken"/>.</param>
        /// <returns>A <see cref="Task{EmbeddingConfig}"/> representing the asynchronous operation.</returns>
        Task<EmbeddingConfig> CreateDashboardEmbeddingConfigByDefaultsAsync(CancellationToken cancellationToken);
        
        /// <summary>
        /// Creates a <see cref="EmbeddingConfig"/> for a report that can be used to visualize the data.
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        /// <param name="applicationUrl">The redirect url.</param>
        /// <param name="groupId">The Oid of the group.</param>
        /// <param name="reportId">The Oid of the report.</param>
        /// <param name="useUserId">True, if the data should be refined if a user id is available.</param>
        /// <param name="authorityUri">The authority uri of the authentication service.</param>
        /// <param name="applicationSecret">The application secret.</param>
        /// <param name="resourceUrl">The resource of the authentication service.</param>
        /// <param name="cancellationToken">An optional <see cref="CancellationToken"/>.</param>
        /// <returns>A <see cref="Task{EmbeddingConfig}"/> representing the asynchronous operation.</returns>
        Task<EmbeddingConfig> CreateReportEmbeddingConfigAsync(
            string applicationId, 
            string applicationUrl, 
            Guid groupId, 
            Guid reportId, 
            bool useUserId,
            string authorityUri,
            string applicationSecret,
            string resourceUrl,
            CancellationToken cancellationToken = default);
    }
}
