/*
 * Declares the async contract for listing standards, downloading one standard by its oid and name
 * as a DTO, and uploading such a DTO back.
 */
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;

namespace Selratia.Ui.Interfaces;

public interface IUploadDownloadDataProvider
{
    Task<StandardsListDto> GetStandardsAsync(CancellationToken ct = default);
    Task<StandardAndJobDetailsDto> DownloadStandardAsync(string standardOid, string standardName, CancellationToken ct = default);
    Task UploadStandardAsync(StandardAndJobDetailsDto dto, CancellationToken ct = default);
}
