namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    /// <summary>
    /// Marks the read-only view models of enumeration properties (plain, lookup and radio).
    /// </summary>
    public interface IViewEnumPropertyBase
    {
    }
}
