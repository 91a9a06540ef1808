namespace Selratia.Framework.Interfaces;

/// <summary>
/// An exception whose Reason may be shown to the user as it is (instead of a generic error text).
/// </summary>
public interface IUserFriendlyException
{
    string Reason { get; }
}
