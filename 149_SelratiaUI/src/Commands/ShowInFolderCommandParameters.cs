/*
 * Carries what ShowInFolderCommand needs: the selected preview elements, the main view model whose
 * current view is checked for the library, and the data view model.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Data.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class ShowInFolderCommandParameters : ContextMenuParameters
{
    public IModalStackProviderAndMainViewModel MainViewModel { get; }

    /// <summary>
    /// All datas in library.
    /// </summary>
    public DataViewModel DataViewModel { get; }

    /// <inheritdoc />
    public IReadOnlyCollection<IPreviewElement> Elements { get; }

    public ShowInFolderCommandParameters(
        IReadOnlyCollection<IPreviewElement> elements,
        IModalStackProviderAndMainViewModel mainViewModel,
        DataViewModel dataViewModel)
    {
        // Only the element collection is required. The two view models may be null and are stored
        // as given.
        Elements = elements ?? throw new ArgumentNullException(nameof(elements));

        DataViewModel = dataViewModel;
        MainViewModel = mainViewModel;
    }
}
