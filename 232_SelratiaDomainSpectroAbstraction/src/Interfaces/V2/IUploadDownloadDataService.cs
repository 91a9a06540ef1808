/*
 * Contract for exchanging standards: list, download, upload, delete them and add batches to one.
 * Each of these calls is asynchronous and cancellable.
 */
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2;

public interface IUploadDownloadDataService
{
    Task<StandardsListDto> GetStandardsAsync(CancellationToken ct = default);
    /// <summary>
    /// A standard is given by both its oid and its name here, and also when deleting.
    /// </summary>
    Task<StandardAndJobDetailsDto> DownloadStandardAsync(string standardOid, string standardName, CancellationToken ct = default);
    Task<UploadResponseDto> UploadStandardAsync(StandardAndJobDetailsDto standardDetailsDto, CancellationToken ct = default);
    string GetDeviceName();
    Task AddBatchesAsync(StandardAndJobDetailsDto standardDetailsDto, CancellationToken ct = default);
    Task DeleteStandardAsync(string standardOid, string standardName, CancellationToken ct = default);

    /// <summary>
    /// This check and GetDeviceName are the only synchronous members.
    /// </summary>
    bool UploadDownloadFeatureAvailable();
}
