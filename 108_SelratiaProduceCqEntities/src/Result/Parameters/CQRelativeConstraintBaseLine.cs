#region Using Statements

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Parameters
{
    /// <summary>
    /// Sets which ingredients form the base for relative constraints.
    /// </summary>
    public enum CQRelativeConstraintBaseLine
    {
        All = 0,
        ExcludingSolvent = 1,
        Paste, FullFormulation // values the Cq exchange mappers convert
    }
}
