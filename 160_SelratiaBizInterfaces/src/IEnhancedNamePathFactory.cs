/*
 * Declares one accessor returning the current IEnhancedNamePathHandler.
 */
namespace Selratia.Biz.Interfaces
{
    public interface IEnhancedNamePathFactory
    {
        IEnhancedNamePathHandler GetCurrentEnhancedNamePathHandler();
        
    }
}
