/*
 * Holds the library header state: the selected LibraryMode and two visibility flags derived from
 * permissions. Mode and the integer ViewMode are kept in step, and each setter updates the other
 * only when its SetValue call returns true.
 */
using Selratia.Ui.Interfaces;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels;

public class LibraryTitleViewModel : ColibriViewModel, ILibraryTitleViewModel
{
    private int viewMode;
    private LibraryMode mode;
    private bool showTitleViewModel;
    private bool showAdvancedSearchPanelLeftCheckBox;

    public LibraryTitleViewModel() : base()
    {
        WatchPropertyChanges = false;
    }

    /// <summary>
    /// Browsing takes precedence over advanced search. Quick-search permission alone yields None,
    /// for example browse false, quick true and advanced false. The checkbox needs both browse and
    /// advanced permission.
    /// </summary>
    public void Initialize(bool browsingAllowed, bool quickSearchingAllowed, bool advancedSearchingAllowed)
    {
        ShowTitleViewModel = browsingAllowed;
        ShowAdvancedSearchPanelLeftCheckBox = browsingAllowed & advancedSearchingAllowed;
        if (browsingAllowed)
        {
            Mode = LibraryMode.DbBrowse;
        }
        else if (advancedSearchingAllowed)
        {
            Mode = LibraryMode.DbSearch;
        }
        else
        {
            Mode = LibraryMode.None;
        }
    }

    [RamphastosWatchOnClient]
    public int ViewMode
    {
        get => viewMode;
        set
        {
            // A changed integer is turned into a LibraryMode through FromInt, which pushes the
            // change on to Mode.
            if (SetValue(ref viewMode, value))
            {
                Mode = LibraryMode.FromInt(value);
            }
        }
    }

    [JsonProperty]
    [RamphastosSerializeSessionOnly]
    public LibraryMode Mode
    {
        get => mode;
        private set
        {
            // A changed mode writes its integer back to ViewMode, keeping the client-watched value
            // equal to mode.Mode.
            if (SetValue(ref mode, value))
            {
                ViewMode = mode.Mode;
            }
        }
    }

    public bool ShowTitleViewModel
    {
        get => showTitleViewModel;
        private set => SetValue(ref showTitleViewModel, value);
    }

    public bool ShowAdvancedSearchPanelLeftCheckBox
    {
        get => showAdvancedSearchPanelLeftCheckBox;
        private set => SetValue(ref showAdvancedSearchPanelLeftCheckBox, value);
    }
}
