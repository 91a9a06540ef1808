using Selratia.Domain.Constants;

namespace Selratia.Services.LinkGeneration
{
    /// <summary>
    /// Service for generating links to library entities.
    /// </summary>
    public interface ILinkToLibraryEntityGenerationService
    {
        /// <summary>
        /// Gets the path separator used in generated links.
        /// </summary>
        /// <value>
        /// The path separator character.
        /// </value>
        char PathSeparator { get; }

        /// <summary>
        /// Generates a link to a library entity.
        /// </summary>
        /// <param name="baseUrl">The base URL.</param>
        /// <param name="folderType">The type of folder containing the entity.</param>
        /// <param name="oid">The object identifier of the entity.</param>
        /// <returns>The generated link to the library entity.</returns>
        string GenerateLinkToLibraryEntity(string baseUrl, FolderType folderType, Guid oid);
    }
}
