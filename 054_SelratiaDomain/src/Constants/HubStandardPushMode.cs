namespace Selratia.Domain.Constants;

/// <summary>
/// How standards are sent to a colour hub collection: pushed as shades of the collection, or
/// pushed, merged with the existing shades and forwarded. Push and CreateNew (a newly created
/// standard) use the plain push; Forward is the push-and-forward mode.
/// </summary>
public enum HubStandardPushMode
{
    PushExisting = 0,
    PushNewAndMergeWithExisting = 1,
    Push = PushExisting,
    CreateNew = PushExisting,
    Forward = PushNewAndMergeWithExisting
}
