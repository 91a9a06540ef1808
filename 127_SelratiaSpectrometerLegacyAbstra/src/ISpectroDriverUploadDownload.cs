/*
 * Async contract for moving standards to and from a device: listing, downloading, uploading and
 * deleting standards, and downloading batches for a standard's details.
 * UploadDownloadFeatureAvailable is a synchronous check that callers can make before they use the
 * async members.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverUploadDownload
{
    /// <summary>
    /// Default parameter values must be constants, so DriverBase.NumberOfCommunicationTries is
    /// compiled into each call site. Changing it only takes effect for callers after they are
    /// recompiled.
    /// </summary>
    Task<StandardsListDto> GetStandardsAsync(int numberOfTriesToDo = DriverBase.NumberOfCommunicationTries, CancellationToken ct = default);
    Task<StandardAndJobDetailsDto> DownloadStandardAsync(string standardOid, string standardName, int numberOfTriesToDo = DriverBase.NumberOfCommunicationTries, CancellationToken ct = default);
    Task<UploadResponseDto> UploadStandardAsync(StandardAndJobDetailsDto dto, CancellationToken ct = default);
    Task DownloadBatchesAsync(StandardAndJobDetailsDto standardDetailsDto, CancellationToken ct = default);
    Task DeleteStandardAsync(string standardOid, string standardName, int numberOfTriesToDo = DriverBase.NumberOfCommunicationTries, CancellationToken ct = default);
    bool UploadDownloadFeatureAvailable();
}
