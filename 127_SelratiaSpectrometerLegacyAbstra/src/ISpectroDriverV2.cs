/*
 * Extends ISpectroDriver with synchronous, cancellable sample operations keyed by
 * DeviceCapability. These cover reading device capabilities, fetching sample and target folders,
 * downloading samples from a folder by Guid, uploading a SampleBO, and renaming a group folder.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;

namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverV2 : ISpectroDriver
{
    /// <summary>
    /// Capability values are typed as object, so callers must cast each one according to its
    /// DeviceCapability key.
    /// </summary>
    IDictionary<DeviceCapability, object> GetDeviceCapabilities();
    FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default);
    FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default);
    SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns success as a bool and passes back the name used on the device through the out
    /// parameter.
    /// </summary>
    bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default);
    int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default);
}
