namespace Selratia.Ui.Data.ViewModels;

/// <summary>
/// Shown by the data view in place of the grid when there is nothing to list; the message says
/// why.
/// </summary>
public class NoDataFoundViewModel : ColibriViewModel
{
    private string message;

    public string Message
    {
        get => message;
        set => SetValue(ref message, value);
    }
}
