/*
 * Exception whose message names the built-in ICC profile value that could not be found.
 */
using Selratia.Icc.Abstractions.Enums;

namespace Selratia.Icc.Exceptions;

public class IccProfileNotFoundException : Exception
{
    public IccProfileNotFoundException(IccBuiltInProfile builtInProfile) :
        base($"ICC Profile {builtInProfile} not found.")
    {
    }
}
