/*
 * Wraps a LibraryViewModel for use in data transfer. InitAsync initialises it, limits it to
 * standard and color quality folders across all modules, and hides its detail view, save-as naming
 * box and specific advanced search. SelectedStandardsOids is recomputed on every read from the
 * elements selected for preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Ui.Library.ViewModels;

namespace Selratia.Ui.InstrumentDataTransfer.ViewModels
{
  public class DataTransferLibraryViewModel : ColibriViewModel
  {
    private LibraryViewModel libraryViewModel;

    public DataTransferLibraryViewModel(LibraryViewModel libraryViewModel)
    {
      LibraryViewModel = libraryViewModel;
    }

    public LibraryViewModel LibraryViewModel
    {
      get => libraryViewModel;
      private set => SetValue(ref libraryViewModel, value);
    }

    public List<Guid> SelectedStandardsOids => LibraryViewModel.DataViewModel.SelectedElementsForPreview.Select(e => e.Oid).ToList();

    public async Task InitAsync(CancellationToken cancellationToken = default)
    {
      await LibraryViewModel.InitAsync(false, cancellationToken).ConfigureAwait(false);
      await LibraryViewModel.SetColibriModuleAndFolderTypesAsync(ColibriModule.AllModules, [FolderType.Standard, FolderType.ColorQuality]);
      LibraryViewModel.IsDetailViewVisible = false;
      LibraryViewModel.ShowNamingTextBoxForSaveAs = false;
      LibraryViewModel.ShowSpecificAdvancedSearch = false;
    }
  }
}
