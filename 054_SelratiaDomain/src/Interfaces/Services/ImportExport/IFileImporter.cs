using System;
using System.Threading;
using System.Threading.Tasks;


namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Abstract class which imports a file to a recipe as a CustomProperty
    /// </summary>
    public interface IFileImporter
    {
        /// <summary>
        /// Adds an file to the result.CustomProperties
        /// </summary>
        /// <param name="recipeName">Recipe name</param>
        /// <param name="folderUid">result folder guid</param>
        /// <param name="fileName">filename</param>
        /// <param name="propertyTypeIdString">guid as string for fileData.CustomPropertyType</param>
        /// <param name="givenFileData">the fileData bytes</param>
        /// <param name="progress">ProgressTracker</param>
        /// <param name="givenCurrentProgress">current progress bar status</param>
        /// <param name="dryRunActive">dry run active</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <returns>true if it was succesful</returns>
        Task<bool> AddFileToResultCustomPropertiesAsync(string recipeName, Guid folderUid, string fileName, string propertyTypeIdString, byte[] givenFileData, IProgress<ProgressInformation> progress, int givenCurrentProgress, bool dryRunActive, CancellationToken cancellationToken);
    }
}
