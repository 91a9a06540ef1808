// C1WindowsBindings registers SaveProductTemplateFormFactory.Instance under it
namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// The factory of the save-product-template dialog, registered beside the selection form factories.
    /// Nothing in the tree resolves it or names its dialog, so it carries no member.
    /// </summary>
    public interface ISaveProductTemplateFormFactory
    {
    }
}
