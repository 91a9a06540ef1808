/*
 * Holds the selection and the UI services that push-and-assign recipe commands work on. Only the
 * item collection goes through Check.ArgumentNullCheck; the other values are stored as given.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Commands
{
    public class PushAndAssignRecipesCommandParameters : ContextMenuParameters
    {
        public PushAndAssignRecipesCommandParameters(IReadOnlyCollection<IPreviewElement> items, Guid folderOid, FolderType folderType, IMainViewModel mainViewModel,
                                                     IModalStackProvider modalStackProvider,
                                                     IToastProvider toastProvider)
        {
            Check.ArgumentNullCheck(items, nameof(items));
            Items = items;
            FolderOid = folderOid;
            FolderType = folderType;
            MainViewModel = mainViewModel;
            ModalStackProvider = modalStackProvider;
            ToastProvider = toastProvider;
        }

        public IReadOnlyCollection<IPreviewElement> Items { get; }

        /// <summary>
        /// CanExecute reads Guid.Empty as no folder and then enables the command only for
        /// recipe-like items; a value equal to the folder type's root folder disables it.
        /// </summary>
        public Guid FolderOid { get; }

        /// <summary>
        /// May be null; CanExecute then derives the type from a first item that is a search result.
        /// </summary>
        public FolderType FolderType { get; }
        public IMainViewModel MainViewModel { get; }
        public IModalStackProvider ModalStackProvider { get; }
        public IToastProvider ToastProvider { get; }
    }
}
