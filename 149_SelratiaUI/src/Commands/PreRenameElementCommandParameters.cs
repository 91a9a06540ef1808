/*
 * Carries what PreRenameElementCommand needs: the preview element to rename, its folder type, and
 * the data and main view models. Nothing is null-checked here. The command itself rejects a null
 * entity or main view model and requires the data view model to be a RamphastosViewModel.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class PreRenameElementCommandParameters : ContextMenuParameters
    {
        public PreRenameElementCommandParameters(IPreviewElement entity,
                                                 FolderType folderType,
                                                 IDataViewModel dataViewModel,
                                                 IMainViewModel mainViewModel)
        {
            Entity = entity;
            FolderType = folderType;
            DataViewModel = dataViewModel;
            MainViewModel = mainViewModel;
        }

        public IPreviewElement Entity { get; }
        public FolderType FolderType { get; }
        public IDataViewModel DataViewModel { get; }
        public IMainViewModel MainViewModel { get; }
    }
}
