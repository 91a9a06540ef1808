/*
 * Exception thrown when a requested shared blob entry cannot be found.
 */
using System;

namespace Selratia.DataLayer.SharedBlob;

public class SharedBlobMissingException : Exception
{
    public SharedBlobMissingException(string message)
        : base(message)
    {
    }
}
