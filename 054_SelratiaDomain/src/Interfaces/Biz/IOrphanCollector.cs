/*
 * Declares three synchronous delete operations that each return an int.
 */
namespace Selratia.Domain.Interfaces.Biz;

public interface IOrphanCollector
{
    int DeleteUnusedSharedBlobs();
    int DeleteOrphanSamples();
    int DeleteOrphanProperties();
}
