namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the type of the Partner Folder
/// </summary>
public enum PARTNER_FOLDER_TYPE
{
    /// <summary>
    /// Unspecified 0 is the default.
    /// </summary>
    Unspecified = 0,

    /// <summary>
    /// Determines if the Partner is the Owner of a Project/Job
    /// </summary>
    JobOwner,
    MEMBER, CONSUMER,
}
