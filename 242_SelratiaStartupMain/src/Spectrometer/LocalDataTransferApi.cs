/*
 * Serves standard list, download, upload, delete and batch requests by forwarding each one to the
 * driver the shared state keeper currently holds. Forwarding happens only when that driver
 * supports upload and download. Otherwise, or when no driver is set, each method returns a neutral
 * result instead of throwing: an empty list, an error-flagged details object, a not-supported
 * response, an empty name, false or a completed task. The driver is looked up again on every call,
 * so a driver switch takes effect at once.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Startup.Main.MeasurementApi;

namespace Selratia.Startup.Main.Spectrometer;

public class LocalDataTransferApi : IUploadDownloadDataService
{
    /// <summary>
    /// Shared holder of the active driver. It is read on each call and never cached here.
    /// </summary>
    private readonly LocalMeasurementApiV1StateKeeper localMeasurementApiV1StateKeeper;

    public LocalDataTransferApi(LocalMeasurementApiV1StateKeeper localMeasurementApiV1StateKeeper)
    {
        this.localMeasurementApiV1StateKeeper = localMeasurementApiV1StateKeeper;
    }

    public Task<StandardsListDto> GetStandardsAsync(CancellationToken ct = default)
    {
        // The pattern match checks the capability and yields the typed driver in one step. A null
        // CurrentDriver also fails the match and falls through to the default result.
        if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverUploadDownload driverUploadDownload)
        {
            // The literal 5 is forwarded unchanged, as in the download and delete calls.
            return driverUploadDownload.GetStandardsAsync(5, ct);
        }
        return Task.FromResult(new StandardsListDto());

    }

    public Task<StandardAndJobDetailsDto> DownloadStandardAsync(string standardOid, string standardName, CancellationToken ct = default)
    {
        if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverUploadDownload driverUploadDownload)
        {
            return driverUploadDownload.DownloadStandardAsync(standardOid, standardName, 5, ct);
        }
        // ErrorDetected marks the failure, so callers can tell it apart from a real download.
        return Task.FromResult(new StandardAndJobDetailsDto() { ErrorDetected = true });

    }

    public Task<UploadResponseDto> UploadStandardAsync(StandardAndJobDetailsDto standardDetailsDto, CancellationToken ct = default)
    {
        if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverUploadDownload driverUploadDownload)
        {
            return driverUploadDownload.UploadStandardAsync(standardDetailsDto, ct);
        }
        // Returns a failed response carrying the localized not-supported text.
        return Task.FromResult(new UploadResponseDto(false, LiteralsResx.NotSupported));

    }

    public string GetDeviceName()
    {
        // Works with any driver, not only upload-capable ones. It gives an empty string when no
        // driver is set or its display name is null.
        return localMeasurementApiV1StateKeeper.CurrentDriver?.DriverDisplayName ?? "";
    }

    public Task AddBatchesAsync(StandardAndJobDetailsDto standardDetailsDto, CancellationToken ct = default)
    {
        if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverUploadDownload driverUploadDownload)
        {
            // Adding batches maps onto the driver's DownloadBatchesAsync, which receives the same
            // details object.
            return driverUploadDownload.DownloadBatchesAsync(standardDetailsDto, ct);
        }
        // Without a capable driver, nothing is added and the caller gets a completed task.
        return Task.CompletedTask;

    }

    public Task DeleteStandardAsync(string standardOid, string standardName, CancellationToken ct = default)
    {
        if (localMeasurementApiV1StateKeeper.CurrentDriver is ISpectroDriverUploadDownload driverUploadDownload)
        {
            return driverUploadDownload.DeleteStandardAsync(standardOid, standardName, 5, ct);
        }
        return Task.CompletedTask;

    }

    public bool UploadDownloadFeatureAvailable()
    {
        // The as cast yields null for an absent or non-capable driver, and ?? turns that into
        // false. Otherwise the driver decides.
        return (localMeasurementApiV1StateKeeper.CurrentDriver as ISpectroDriverUploadDownload)?
            .UploadDownloadFeatureAvailable() ?? false;
    }
}
