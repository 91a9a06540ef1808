using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class RemoteConnectionNotAllowedException : LoginFailedException
{
    /// <summary>
    /// Counts as a login failure for connections that are not allowed remotely.
    /// </summary>
    public override string Reason => LiteralsResx.RemoteConnectionNotAllowed;
}
