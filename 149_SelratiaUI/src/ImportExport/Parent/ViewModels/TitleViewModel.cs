using Selratia.Localization.Abstractions;
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Parent.ViewModels;

/// <summary>
/// Header view model for the import/export window. The title defaults to the localized module name
/// and the subtitle starts out empty.
/// </summary>
public class TitleViewModel : RamphastosViewModel
{
    private string subTitle;
    private string title;

    public TitleViewModel()
    {
        WatchPropertyChanges = false;
        Title = LiteralsResx.ImportExport;
    }

    /// <summary>
    /// subtitle, e.g. entity name like "My color collection"
    /// </summary>
    public string SubTitle
    {
        get => subTitle;
        set => SetValue(ref subTitle, value);
    }

    /// <summary>
    /// Title = module name, e.g. "Import color collection"
    /// </summary>
    public string Title
    {
        get => title;
        set => SetValue(ref title, value);
    }
}
