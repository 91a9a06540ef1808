/*
 * Saves and recreates entities of type T through matching Stream, string and byte array overloads.
 */
namespace Selratia.Domain.Interfaces;

public interface IEntityStreamingRepository<T>
{
    void SaveToStream(T entity, Stream s);
    T Create(Stream s);
    void SaveToStream(T entity, string str);
    T Create(string str);
    void SaveToStream(T entity, byte[] str);
    T Create(byte[] str);
}
