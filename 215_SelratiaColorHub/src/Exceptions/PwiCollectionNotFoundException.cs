namespace Selratia.ColorHub.Exceptions;

/// <summary>
/// The specified Hub collection doesn't exist in PWI
/// </summary>
public class PwiCollectionNotFoundException : PwiException
{
    /// <summary>
    /// The guid comes from the fast track setting; the message asks the user to configure a new
    /// collection.
    /// </summary>
    public PwiCollectionNotFoundException(string fastTrackCollectionGuid) : base("No collection with the guid " + fastTrackCollectionGuid + " was found. Please configure a new collection in the Pos Settings")
    {
    }
}
