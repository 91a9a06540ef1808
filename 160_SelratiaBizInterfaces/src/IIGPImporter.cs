/*
 * Declares a single parameterless ImportFromCommandLine entry point.
 */
namespace Selratia.Biz.Interfaces
{
    public interface IIGPImporter
    {
        void ImportFromCommandLine();
    }
}
