namespace Selratia.Client.MenuCommands
{
    /// <summary>
    /// Kinds of task step a menu command's methods are marked with (<see cref="TaskEntryAttribute"/>,
    /// <see cref="TaskMethodAttribute"/>).
    /// </summary>
    public enum TaskTypes
    {
        /// <summary>The command's action: its Init and Execute methods.</summary>
        ExecuteAction
    }
}
