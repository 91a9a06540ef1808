using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

/// <summary>
/// Used to isolate the inventory load use case.
/// </summary>
public class StandardInFolderOnlySearchContext : LabeledExecutionContext
{
    /// <summary>
    /// Label text is "StandardInFolderOnly", not the constant's name; IsActive matches on this
    /// exact string.
    /// </summary>
    private const string StandardInFolderOnlySearchContextLabel  = "StandardInFolderOnly";
    protected override string Label => StandardInFolderOnlySearchContextLabel;

    public static bool IsActive => IsExecutionContextLabeled(StandardInFolderOnlySearchContextLabel);
}
