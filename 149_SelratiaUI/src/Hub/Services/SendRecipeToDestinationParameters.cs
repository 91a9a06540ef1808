/*
 * Holds the inputs of the send-to-destination context menu command, all set once in the
 * constructor and read-only afterwards. PushRecipeAndShadeUiService reads it in IsSendAllowed and
 * in the parameters overload of ExecuteAsync. Items is checked for null with
 * Check.ArgumentNullCheck.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Hub.Services
{
    public class SendRecipeToDestinationParameters : ContextMenuParameters
    {
        public SendRecipeToDestinationParameters(IMainViewModel mainViewModel, IModalStackProvider modalStackProvider, IToastProvider toastProvider, IReadOnlyCollection<IPreviewElement> items, Guid folderOid, FolderType folderType, bool takePhysicalAsStandard)
        {
            Check.ArgumentNullCheck(items, nameof(items));
            Items = items;
            FolderOid = folderOid;
            FolderType = folderType;
            TakePhysicalAsStandard = takePhysicalAsStandard;
            MainViewModel = mainViewModel;
            ModalStackProvider = modalStackProvider;
            ToastProvider = toastProvider;
        }

        public IReadOnlyCollection<IPreviewElement> Items { get; }

        /// <summary>
        /// Guid.Empty here means no concrete folder, and IsSendAllowed then relies on the first
        /// item's type.
        /// </summary>
        public Guid FolderOid { get; }

        /// <summary>
        /// When this is null, IsSendAllowed derives the folder type from the first item's search
        /// data type.
        /// </summary>
        public FolderType FolderType { get; }

        public IMainViewModel MainViewModel { get; }

        public IModalStackProvider ModalStackProvider { get; }

        public bool TakePhysicalAsStandard { get; }

        public IToastProvider ToastProvider { get; }
    }
}
