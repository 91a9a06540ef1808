/*
 * Holds context-menu parameters for opening several preview elements. They share the base's main
 * view model, folder type and route mapping, but a menu link is offered only when exactly one
 * element is present.
 */
namespace Selratia.Ui.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
    using Selratia.Ui.ContextMenu;
    using Selratia.Ui.Interfaces;

    public class OpenPreviewElementsCommandParameters : OpenPreviewElementCommandParametersBase
    {
        public OpenPreviewElementsCommandParameters(
            IReadOnlyCollection<IPreviewElement> elements,
            IModalStackProviderAndMainViewModel mainViewModel,
            FolderType optionalFolderType)
            : base(mainViewModel, optionalFolderType)
        {
            // A null collection is rejected at construction, so Count below is always safe to
            // read.
            this.Elements = elements ?? throw new ArgumentNullException(nameof(elements));
        }

        public IReadOnlyCollection<IPreviewElement> Elements { get; }

        /// <summary>
        /// Example: one element gives that element's route; zero or three elements give null.
        /// </summary>
        public override MenuLink MenuLink => this.Elements.Count == 1 
            ? GetMenuLink(this.Elements.First())
            : null;
    }
}
