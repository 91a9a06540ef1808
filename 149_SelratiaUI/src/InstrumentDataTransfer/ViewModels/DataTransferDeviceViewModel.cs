/*
 * Shows the standards stored on a connected device as a two-level tree: one root folder whose
 * children are one node per standard. InitWithDataFromDeviceAsync rebuilds that tree from the
 * parent DataTransferViewModel, so Init must be called first. Selection lives in the IsSelected
 * flags of the child nodes. SelectedOids flattens those flags into a string, and Delete parses
 * that string back to delete each standard through the upload/download service before reloading
 * the tree.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;
using Selratia.Ui.InstrumentDataTransfer.Models;
using Selratia.Domain.SpectroAbstraction.Interfaces.V2;
using Selratia.Framework.Collections;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.InstrumentDataTransfer.ViewModels
{
  public class DataTransferDeviceViewModel : ColibriViewModel
  {
    private readonly IColibriLogger logger;
    private readonly IUploadDownloadDataService uploadDownloadDataService;
    /// <summary>
    /// Set only by Init; InitWithDataFromDeviceAsync dereferences it with the null-forgiving
    /// operator and throws if Init has not run.
    /// </summary>
    private DataTransferViewModel? dataTransferViewModel;

    private ImprovedObservableCollection<DeviceNode>? children;

    public DataTransferDeviceViewModel(
      IColibriLogger logger,
      IUploadDownloadDataService uploadDownloadDataService)
    {
      this.logger = logger;
      this.uploadDownloadDataService = uploadDownloadDataService;
    }

    public void Init(DataTransferViewModel dataTransfer)
    {
      dataTransferViewModel = dataTransfer;
    }

    [RamphastosWatchOnClient]
    public string DeviceName => uploadDownloadDataService.GetDeviceName();

    [RamphastosWatchOnClient]
    public ImprovedObservableCollection<DeviceNode>? Children
    {
      get => children;
      set
      {
        // Assigning the same collection instance does nothing; only a different instance reaches
        // SetValue.
        if (children != value)
        {
          SetValue(ref children, value);
        }
      }
    }

    [RamphastosCommand]
    public void SelectFile(bool ctrlKey, Guid oid)
    {
      // A plain click clears the other selections so one file ends up selected, while a Ctrl click
      // keeps them and toggles only this file.
      if (!ctrlKey)
      {
        ClearSelection();
      }

      var deviceNode = GetDeviceNode(oid);
      if (deviceNode is null)
      {
        return;
      }

      // Example: a plain click on a selected node first clears it to false and then toggles it
      // back to true, so it stays selected; a Ctrl click on the same node deselects it.
      deviceNode.IsSelected = !deviceNode.IsSelected;
      // SelectedOids is computed from the node flags, so it needs an explicit change notification
      // after any flag changes.
      OnPropertyChanged(nameof(SelectedOids));
    }

    /// <summary>
    /// Searches only the second level, so a root folder's oid never matches; the first child with
    /// the oid is returned.
    /// </summary>
    public DeviceNode? GetDeviceNode(Guid oid)
    {
      if (Children is null)
      {
        return null;
      }

      foreach (var node in Children)
      {
        foreach (var child in node.Children)
        {
          if (child.Oid == oid)
          {
            return child;
          }
        }
      }

      return null;
    }

    [RamphastosWatchOnClient]
    public string SelectedOids
    {
      get
      {
        // Each selected child adds ";" plus its Guid, so the string starts with a separator: two
        // selected nodes give ";guid1;guid2", and no selection gives "".
        var result = "";
        if (Children is null)
        {
          return result;
        }

        foreach (var node in Children!)
        {
          foreach (var child in node.Children)
          {
            if (child.IsSelected)
            {
              result += @";" + child.Oid;
            }
          }
        }

        return result;
      }
    }

    private ColibriModule? selratiaModule;

    public ColibriModule? ColibriModule
    {
      get => selratiaModule;
      private set => SetValue(ref selratiaModule, value);
    }

    /// <summary>
    /// Falls back to Maintenance while no module has been set.
    /// </summary>
    public ColibriModule.ColibriModuleEnum ColibriModuleEnum => ColibriModule?.EnumValue ?? ColibriModule.ColibriModuleEnum.Maintenance;

    private DeviceNode? selectedFolder;

    public DeviceNode? SelectedFolder
    {
      get => selectedFolder;
      set => SetValue(ref selectedFolder, value);
    }

    private Guid selectedFolderOid;

    public Guid SelectedFolderOid
    {
      get => selectedFolderOid;
      private set => SetValue(ref selectedFolderOid, value);
    }

    private bool loading;

    public bool Loading
    {
      get => loading;

      private set => SetValue(ref loading, value);
    }

    [RamphastosCommand]
    public async Task Delete()
    {
      try
      {
        Loading = true;
        await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
        // The leading separator makes the first element empty; the Length check below skips it.
        var oids = SelectedOids.Split(';');
        var deleted = false;
        foreach (var oid in oids)
        {
          if (oid.Length > 0)
          {
            logger.InfoFormat("Download standard, oid: {0}", oid);
            // The parts come from Guid values, so Parse normally succeeds; a malformed part throws
            // into the catch block.
            var dn = GetDeviceNode(Guid.Parse(oid));
            if (dn is not null && uploadDownloadDataService is not null)
            {
              // Deletions are awaited one by one, and a failing delete jumps to the catch block,
              // which skips the remaining deletes and the reload.
              await uploadDownloadDataService.DeleteStandardAsync(dn.Oid.ToString(), dn.Name, RamphastosCancellationToken).ConfigureAwait(false);
              deleted = true;
            }
          }
        }

        // The reload and the success toast happen only if at least one node was deleted.
        if (deleted)
        {
          ClearSelection();
          await InitWithDataFromDeviceAsync().ConfigureAwait(false);
          ShowMessage(LiteralsResx.DELETE_SUCCESSFUL, LiteralsResx.Success, ToastModel.ToastrTypeEnum.Information);
        }
      }
      catch (Exception exception)
      {
        // Errors are reported under the Maintenance module whatever ColibriModule holds.
        ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Maintenance, nameof(Delete));
      }
      finally
      {
        // Runs on success and on failure, so the loading state is always cleared.
        Loading = false;
      }
    }

    private void ClearSelection()
    {
      if (Children is null)
      {
        return;
      }

      foreach (var node in Children)
      {
        foreach (var child in node.Children)
        {
          child.IsSelected = false;
        }
      }
    }

    public async Task InitWithDataFromDeviceAsync()
    {
      // When the feature is unavailable, nothing changes and the current tree stays as it was.
      if (uploadDownloadDataService.UploadDownloadFeatureAvailable())
      {
        var standards = await dataTransferViewModel!.GetStandardsAsync(RamphastosCancellationToken).ConfigureAwait(false);
        var contents = new List<DeviceNode>();

        // A null response counts as no standards, and standards whose Uid is not a Guid are left
        // out.
        foreach (var standard in standards?.Standards ?? new List<StandardDto>())
        {
          if (Guid.TryParse(standard.Uid, out var oid))
          {
            contents.Add(new DeviceNode() { Name = standard.Name, IsRootFolder = false, Oid = oid, IsSelected = false });
          }
        }

        // The root node gets a new Guid on every load, so its oid is not stable across reloads.
        Children = new ImprovedObservableCollection<DeviceNode>
        {
          new() { Name = LiteralsResx.STANDARDS, IsRootFolder = true, Oid = Guid.NewGuid(), Children = contents },
        };

        WatchPropertyChanges = false;
        ColibriModule = ColibriModule.General;
        // The new nodes all start unselected, so SelectedOids becomes "" and both properties are
        // announced after the tree is replaced.
        OnPropertyChanged(nameof(SelectedOids));
        OnPropertyChanged(nameof(Children));
      }
    }
  }
}
