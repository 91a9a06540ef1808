/*
 * Saves standards and color quality jobs from a StandardAndJobDetailsDto into a folder of a given
 * type, where the folder Oid may be null, and synchronously builds that DTO for a standard by its
 * Oid.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;

namespace Selratia.Ui.Interfaces
{
    public interface IDataTransferService
    {
        Task SaveStandardAsync(StandardAndJobDetailsDto standardAndJobDetailsDto, Guid? folderOid, FolderType folderType, CancellationToken ct);
        Task SaveColorQualityJobAsync(StandardAndJobDetailsDto standardAndJobDetailsDto, Guid? folderOid, FolderType folderType, CancellationToken ct);
        StandardAndJobDetailsDto GetStandardDetailsDto(Guid standardOid);
    }
}
