namespace Selratia.Ui.Modal
{
    /// <summary>
    /// A view model that can sit on the modal stack and be removed from it.
    /// </summary>
    public interface IAbstractModalViewModel
    {
    }
}
