/*
 * Moves standards and batch data between an instrument and the folders of a local library. The
 * view model owns a library-side child and a device-side child. InitAsync must run before either
 * command: it hands this object to the device child as its data provider and then loads the
 * library child. PushToColibri downloads each selected device entry into the selected library
 * folder and then refreshes that folder. PushToDevice uploads the selected library standards and
 * then reloads the device view. Both commands raise Loading for as long as they run, turn
 * exceptions into toasts, and let the provider methods return error-flagged results instead of
 * throwing.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using ObriLin.Core.Commands;

namespace Selratia.Ui.InstrumentDataTransfer.ViewModels;

/// <summary>
/// Implements the upload/download provider with the wrapper methods further down, so the device
/// child reaches the data service through this class's error handling.
/// </summary>
public class DataTransferViewModel : ColibriViewModel, IUploadDownloadDataProvider
{
    private readonly IColibriLogger logger;

    private readonly IDataTransferService dataTransferService;
    private readonly IUploadDownloadDataService uploadDownloadDataService;

    private DataTransferLibraryViewModel dataTransferLibraryViewModel;
    private DataTransferDeviceViewModel dataTransferDeviceViewModel;
    private bool loading;

    public DataTransferViewModel(
        IObjectFactory objectFactory,
        IUploadDownloadDataService uploadDownloadDataService,
        IColibriLogger logger,
        IDataTransferService dataTransferService)
    {
        this.uploadDownloadDataService = uploadDownloadDataService;
        this.logger = logger;
        this.dataTransferService = dataTransferService;

        // Both children are created here but not initialized; they only become usable after
        // InitAsync.
        DataTransferLibraryViewModel = objectFactory.Create<DataTransferLibraryViewModel>();
        DataTransferDeviceViewModel = objectFactory.Create<DataTransferDeviceViewModel>();
    }
    
    #region UI Properties


    public DataTransferLibraryViewModel DataTransferLibraryViewModel
    {
        get => dataTransferLibraryViewModel;
        private set => SetValue(ref dataTransferLibraryViewModel, value);
    }

    public DataTransferDeviceViewModel DataTransferDeviceViewModel
    {
        get => dataTransferDeviceViewModel;
        private set => SetValue(ref dataTransferDeviceViewModel, value);
    }

    #endregion UI Properties

    #region Async methods

    public async Task InitAsync(CancellationToken cancellationToken)
    {
        // The device child is wired synchronously before the library load is awaited, so it
        // already has its provider by the time the library finishes loading.
        DataTransferDeviceViewModel.Init(this);
        await DataTransferLibraryViewModel.InitAsync(cancellationToken).ConfigureAwait(false);
    }

    #endregion

    #region Async Commands

    [RamphastosCommand]
    public async Task PushToColibri()
    {
        try
        {
            // Loading is set before the animation wait, and its change notification is raised once
            // more after the wait.
            Loading = true;
            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            var selectedFolder = GetSelectedFolder();

            if (selectedFolder == null)
            {
                this.ShowMessage(LiteralsResx.SELECT_A_FOLDER, LiteralsResx.WARNING, ToastModel.ToastrTypeEnum.Temporary);
                return;
            }

            // SelectedOids is a semicolon-separated string, so blanks can appear: "a;;b;" splits
            // into "a", "", "b", "" and the length check below skips the empty ones. A malformed
            // entry makes Guid.Parse throw, which ends the whole loop in the catch block. Entries
            // already saved before that point stay saved, and the folder is not refreshed.
            var selectedDevicesOids = DataTransferDeviceViewModel.SelectedOids.Split(';');
            foreach (var selectedDeviceOid in selectedDevicesOids)
            {
                if (selectedDeviceOid.Length > 0)
                {
                    logger.Info($"Download standard, oid: {selectedDeviceOid}");
                    var selectedNode = DataTransferDeviceViewModel.GetDeviceNode(System.Guid.Parse(selectedDeviceOid));
                    if (selectedNode == null)
                    {
                        logger.Debug("No node.");
                        continue;
                    }
                    
                    var downloadStandardError = false;
                    if (uploadDownloadDataService != null)
                    {
                        // Only Standard and ColorQualityFactoryBatch folders take data; for any
                        // other folder type the entry is skipped with no toast.
                        if (selectedFolder.FolderType == FolderType.FolderTypeEnum.StandardId)
                        {
                            var standard =
                                await uploadDownloadDataService.DownloadStandardAsync(selectedNode.Oid.ToString(), selectedNode.Name, RamphastosCancellationToken);
                            // A null download counts as invalid here, so it leads to the error
                            // toast rather than being skipped.
                            if (standard?.IsValid() == true)
                            {
                                await dataTransferService.SaveStandardAsync(standard, selectedFolder.Oid,
                                    selectedFolder.FolderTypeClass, RamphastosCancellationToken).ConfigureAwait(false);
                            }
                            else
                            {
                                downloadStandardError = true;
                            }
                        }
                        else if (selectedFolder.FolderType == FolderType.FolderTypeEnum.ColorQualityFactoryBatch)
                        {
                            // batches
                            var batchDetailsDto =
                                await uploadDownloadDataService.DownloadStandardAsync(selectedNode.Oid.ToString(), selectedNode.Name, RamphastosCancellationToken);
                            // Unlike the standard branch, a null batch is skipped with only a
                            // debug log and shows no toast.
                            if (batchDetailsDto == null)
                            {
                                logger.Debug(message: "No batch.");
                                continue;
                            }

                            // Batches are added before validity is checked, so an invalid batch
                            // dto still reaches AddBatchesAsync before the error flag is set.
                            await uploadDownloadDataService.AddBatchesAsync(batchDetailsDto, RamphastosCancellationToken);
                            if (batchDetailsDto.IsValid())
                            {
                                await dataTransferService.SaveColorQualityJobAsync(batchDetailsDto, selectedFolder.Oid,
                                        selectedFolder.FolderTypeClass, RamphastosCancellationToken)
                                    .ConfigureAwait(false);
                            }
                            else
                            {
                                downloadStandardError = true;
                            }
                        }
                        else
                        {
                            logger.Debug("Unsupported folder type.");
                            continue;
                        }
                    }

                    // Exactly one toast appears per processed device entry: error or success.
                    if (downloadStandardError)
                    {
                        this.ShowMessage(LiteralsResx.CannotConnect, LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Temporary);
                    }
                    else
                    {
                        this.ShowMessage(LiteralsResx.SuccessfullySaved, LiteralsResx.Success, ToastModel.ToastrTypeEnum.Temporary);
                    }

                    // A short pause separates entries, so toasts and saves for consecutive devices
                    // do not run back to back.
                    await Task.Delay(100).ConfigureAwait(false);
                }
            }

            // Runs only when the loop finishes without an exception, so the library shows the
            // folder with the newly saved items.
            await DataTransferLibraryViewModel.LibraryViewModel.SetFolderAsync(selectedFolder).ConfigureAwait(false);
        }
        catch (System.Exception ex)
        {
            // Any failure becomes an error toast plus a log entry. The finally block still clears
            // Loading, including after the early return for a missing folder.
            this.ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.InstrumentDataTransfer);
        }
        finally
        {
            Loading = false;
        }
    }

    /// <summary>
    /// Each null-conditional chain returns null if any link is missing. The first non-null
    /// selection wins in a fixed order: ColorSpec, ColorMatch, ColorQuality, ColorTint, General.
    /// For example, if both the ColorSpec and General trees have a selection, the ColorSpec folder
    /// is returned.
    /// </summary>
    private LibraryFolder? GetSelectedFolder()
    {
        var libraryFolderNavigationViewModel = this.DataTransferLibraryViewModel
            ?.LibraryViewModel
            ?.LibraryNavigationViewModel
            ?.LibraryBrowseViewModel
            ?.LibraryFolderNavigationViewModel;

        var selectedFolder = libraryFolderNavigationViewModel
            ?.ColorSpecFolderNavigationViewModel
            ?.SelectedFolder;
        selectedFolder ??= libraryFolderNavigationViewModel
            ?.ColorMatchFolderNavigationViewModel
            ?.SelectedFolder;
        selectedFolder ??= libraryFolderNavigationViewModel
            ?.ColorQualityFolderNavigationViewModel
            ?.SelectedFolder;
        selectedFolder ??= libraryFolderNavigationViewModel
            ?.ColorTintFolderNavigationViewModel
            ?.SelectedFolder;
        selectedFolder ??= libraryFolderNavigationViewModel
            ?.GeneralFolderNavigationViewModel
            ?.SelectedFolder;
        return selectedFolder;
    }

    [RamphastosCommand]
    public async Task PushToDevice()
    {
        try
        {
            Loading = true;
            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            var selectedFolder = GetSelectedFolder();

            if (selectedFolder == null)
            {
                this.ShowMessage(LiteralsResx.SELECT_A_FOLDER, LiteralsResx.WARNING, ToastModel.ToastrTypeEnum.Temporary);
                return;
            }
            
            // Uploads are limited to Standard folders; any other folder type stops here with a
            // warning.
            if (selectedFolder.FolderType != FolderType.FolderTypeEnum.StandardId)
            {
                this.ShowMessage(LiteralsResx.ONLY_STANDARDS_CAN_BE_MOVED_TO_THE_INSTRUMENT, LiteralsResx.WARNING,
                    ToastModel.ToastrTypeEnum.Temporary);
                return;
            }
            
            var selectedStandardOids = DataTransferLibraryViewModel.SelectedStandardsOids;
            // An empty selection ends the command silently, with no toast.
            if (selectedStandardOids.Count < 1)
            {
                return;
            }

            // Stays true only if every upload succeeds. Each failure shows its own toast and the
            // loop goes on with the remaining standards.
            var transferDone = true;
            foreach (var selectedStandardOid in selectedStandardOids)
            {
                var dto = dataTransferService.GetStandardDetailsDto(selectedStandardOid);
                var result = await uploadDownloadDataService.UploadStandardAsync(dto, RamphastosCancellationToken);

                if (!result.Success)
                {
                    this.ShowMessage(result.Message, LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Temporary);

                    transferDone = false;
                }
            }

            // The device view is reloaded whether or not the uploads succeeded. Its finally block
            // sets Loading to false, so Loading is already false when the success toast below
            // appears.
            await InitWithDataFromDevice();

            if (transferDone)
            {
                this.ShowMessage(LiteralsResx.SuccessfullySaved, LiteralsResx.Success, ToastModel.ToastrTypeEnum.Temporary);
            }
        }
        catch (System.Exception ex)
        {
            this.ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.InstrumentDataTransfer);
        }
        finally
        {
            Loading = false;
        }
    }

    #endregion Async Commands

    #region Methods

    /// <summary>
    /// On failure the caller gets an empty list with ErrorDetected set instead of an exception,
    /// after the error has been shown and logged.
    /// </summary>
    public async Task<StandardsListDto> GetStandardsAsync(CancellationToken ct = default)
    {
        try
        {
            return await uploadDownloadDataService.GetStandardsAsync(ct).ConfigureAwait(false);
        }
        catch (System.Exception ex)
        {
            this.ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.InstrumentDataTransfer);
        }

        return new StandardsListDto() { ErrorDetected = true };
    }

    /// <summary>
    /// Like GetStandardsAsync, an exception turns into a new dto with ErrorDetected set.
    /// PushToColibri calls the service directly and so does not get this wrapping.
    /// </summary>
    public async Task<StandardAndJobDetailsDto> DownloadStandardAsync(string standardOid, string standardName,
        CancellationToken ct = default)
    {
        try
        {
            return await uploadDownloadDataService.DownloadStandardAsync(standardOid, standardName, ct);
        }
        catch (System.Exception ex)
        {
            this.ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.InstrumentDataTransfer);
        }

        return new StandardAndJobDetailsDto() { ErrorDetected = true };
    }

    /// <summary>
    /// A failed result is reported only as a toast carrying the service's message; the caller
    /// receives no indication of success or failure.
    /// </summary>
    public async Task UploadStandardAsync(StandardAndJobDetailsDto dto, CancellationToken ct = default)
    {
        try
        {
            var result = await uploadDownloadDataService.UploadStandardAsync(dto, ct).ConfigureAwait(false);

            if (!result.Success)
            {
                this.ShowMessage(result.Message, LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Temporary);
            }
        }
        catch (System.Exception ex)
        {
            this.ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.InstrumentDataTransfer);
        }
    }

    /// <summary>
    /// This method has no catch, so exceptions reach the caller; PushToDevice handles them in its
    /// own catch block. Loading is reset in any case.
    /// </summary>
    public async Task InitWithDataFromDevice()
    {
        try
        {
            Loading = true;
            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
            await DataTransferDeviceViewModel.InitWithDataFromDeviceAsync();
        }
        finally
        {
            Loading = false;
        }
    }

    #endregion Methods

    #region UI Properties

    /// <summary>
    /// Only this class sets Loading. SetValue raises the change notification the view binds to.
    /// </summary>
    public bool Loading
    {
        get => loading;
        private set => SetValue(ref loading, value);
    }

    #endregion
}
