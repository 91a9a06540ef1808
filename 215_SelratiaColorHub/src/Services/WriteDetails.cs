/*
 * Holds the fixed inputs for a write: the target stream, the table names, the part size and the
 * skip count. Each value is set in the constructor and is read-only after that.
 */
using System.Collections.Generic;
using System.IO;

namespace Selratia.ColorHub.Services;

public class WriteDetails
{
    public WriteDetails(Stream outputStream, IList<string> tableNames, int partSize, int skipCount)
    {
        OutputStream = outputStream;
        TableNames = tableNames;
        PartSize = partSize;
        SkipCount = skipCount;
    }

    public Stream OutputStream { get; }
    public IList<string> TableNames { get; }
    public int PartSize { get; }
    public int SkipCount { get; }
}
