namespace Selratia.Domain.Constants;

public enum OverwriteMode
{
    /// <summary>
    /// Ask the user what to do if file exists.
    /// </summary>
    AskUser,

    /// <summary>
    /// Always Overwrite if file exists. No confirmation is asked.
    /// </summary>
    Yes,

    /// <summary>
    /// Never overwrite if file exists. 
    /// </summary>
    No,
}
