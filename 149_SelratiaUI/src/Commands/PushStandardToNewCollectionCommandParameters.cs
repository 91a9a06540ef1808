/*
 * Immutable bundle of what a context-menu command needs to push the selected preview elements into
 * a new collection: the items, the target folder type and folder Oid, the main view model, the
 * modal stack provider and the message box stored as RamphastosNameExistsMessageBox. All values
 * are set once in the constructor and exposed through get-only properties.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using ObriLin.Core.MessageBox;
using System;
using System.Collections.Generic;

namespace Selratia.Ui.Commands
{
    public class PushStandardToNewCollectionCommandParameters : ContextMenuParameters
    {
        public PushStandardToNewCollectionCommandParameters(IReadOnlyCollection<IPreviewElement> items, FolderType folderType,
            IMainViewModel mainViewModel, IModalStackProvider modalStackProvider, RamphastosMessageBox messageBox, Guid folderOid)
        {
            // Only items is passed to Check.ArgumentNullCheck; every other argument is stored as
            // given, so the view model, provider or message box may be null here.
            Check.ArgumentNullCheck(items, nameof(items), ".ctor");
            Items = items;
            FolderType = folderType;
            MainViewModel = mainViewModel;
            ModalStackProvider = modalStackProvider;
            RamphastosNameExistsMessageBox = messageBox;
            FolderOid = folderOid;
        }

        public IReadOnlyCollection<IPreviewElement> Items { get; }
        public FolderType FolderType { get; }
        public IMainViewModel MainViewModel { get; }
        public IModalStackProvider ModalStackProvider { get; }
        public RamphastosMessageBox RamphastosNameExistsMessageBox { get; }
        public Guid FolderOid { get; }
    }
}
