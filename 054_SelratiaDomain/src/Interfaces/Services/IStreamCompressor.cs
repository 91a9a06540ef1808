/*
 * Declares compressing a string, a stream-writing callback or a DataSet into a Base64 string. It
 * also declares reversing that into a string, a stream, an existing DataSet or a new typed
 * DataSet.
 */
using System.Data;
using System.IO;

namespace Selratia.Domain.Interfaces.Services;

public interface IStreamCompressor
{
    string Compress(string strInput);
    string Compress(System.Action<Stream> writeAction);
    string Compress(DataSet dataSet);

    void DeCompress(DataSet dataSet, string base64String);
    string DeCompress(string base64String);
    Stream DeCompressIntoStream(string base64String);
    Td DeCompressToDataSet<Td>(string base64String) where Td : DataSet, new();
    Td DeCompressToDataSet<Td>(string base64String, XmlReadMode mode) where Td : DataSet, new();
}
