namespace Selratia.Ui;

/// <summary>
/// View model without members; EmptyModule pairs it with SelratiaEmptyView.
/// </summary>
public class SelratiaEmptyViewModel : ColibriViewModel
{
}
