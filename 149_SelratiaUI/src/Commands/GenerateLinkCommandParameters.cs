/*
 * Carries a selection, its folder type and a combined modal-stack and main-view-model object into
 * GenerateLinkCommand. The command links only the first item's Oid, and CanExecute refuses when
 * FolderType is null.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
	public class GenerateLinkCommandParameters : ContextMenuParameters
	{
		public GenerateLinkCommandParameters(
			IReadOnlyCollection<IPreviewElement> items,
			FolderType folderType,
			IModalStackProviderAndMainViewModel mainViewModel)
		{
			Items = items;
			FolderType = folderType;
			MainViewModel = mainViewModel;
		}
		public IReadOnlyCollection<IPreviewElement> Items { get; }
		public FolderType FolderType { get; }
		public IModalStackProviderAndMainViewModel MainViewModel { get; }
	}
}
