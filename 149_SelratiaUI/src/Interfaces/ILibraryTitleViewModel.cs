/*
 * Raises property changes, takes three allowed-flags in Initialize, and exposes a read-only
 * LibraryMode.
 */
using System.ComponentModel;
using Selratia.Ui.Library;

namespace Selratia.Ui.Interfaces;

public interface ILibraryTitleViewModel : INotifyPropertyChanged
{
    void Initialize(bool browsingAllowed, bool searchingAllowed, bool advancedSearchingAllowed);
    LibraryMode Mode { get; }
}
