/*
 * Extends the preview-element parameters with a context-menu command id and derives a menu link
 * from the selected elements. The link path is built from that id, the numeric search data type of
 * the first element and the oids of the elements. When the first element is a measurement history,
 * the histories are expanded into their samples.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Ui.Commands
{
  public class ContextMenuCommandParameters : OpenPreviewElementsCommandParameters
  {
    public ContextMenuCommandParameters(IReadOnlyCollection<IPreviewElement> elements,
      IModalStackProviderAndMainViewModel mainViewModel, FolderType optionalFolderType,
      string contextMenuCommandId) : base(elements, mainViewModel, optionalFolderType)
    {
      ContextMenuCommandId = contextMenuCommandId;
    }

    public ContextMenuCommandParameters(OpenPreviewElementsCommandParameters openPreviewElementsCommandParameters,
      string contextMenuCommandId) : this(openPreviewElementsCommandParameters.Elements,
      openPreviewElementsCommandParameters.MainViewModel, openPreviewElementsCommandParameters.OptionalFolderType,
      contextMenuCommandId)
    {
    }


    /// <summary>
    /// Recomputed on each read, so it follows Elements and throws NoElementSelectedException when
    /// none are selected.
    /// </summary>
    public override MenuLink MenuLink => CreateMenuLink(Elements);


    public string ContextMenuCommandId { get; }


    private MenuLink CreateMenuLink(IReadOnlyCollection<IPreviewElement> previewElements)
    {
      if (previewElements.Count == 0)
        throw new NoElementSelectedException();

      var firstElement = previewElements.FirstOrDefault();
      // Guards against a null first entry, which the count check alone would not catch.
      if (firstElement == null)
        throw new NoElementSelectedException();

      var elements = new List<IPreviewElement>();
      // Only the first element decides the branch: if it is a measurement history, OfType drops
      // the other elements and each history contributes its samples instead.
      if (firstElement is MeasurementHistoryModel)
        elements.AddRange(previewElements.OfType<MeasurementHistoryModel>().SelectMany(m => m.Samples).ToArray());
      else
        elements.AddRange(previewElements);

      // Search results contribute their ItemOid; any other element must be an IEntity<Guid>, or
      // the cast throws.
      var oids = elements
        .Select(i => i is IPreviewSearchResult searchResult ? searchResult.ItemOid : ((IEntity<Guid>)i).Oid)
        .ToArray();

      // The type segment comes from the first selected element even when its samples replaced it
      // in the oid list.
      return new MenuLink(Constants.ContextMenuCommandPath(ContextMenuCommandId,
        ((int)firstElement.GetSearchDataType().TypeEnum).ToString(), oids), null);
    }
  }
}
