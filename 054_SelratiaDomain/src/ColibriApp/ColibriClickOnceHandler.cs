namespace Selratia.Domain.ColibriApp;

/// <summary>
/// Placeholder type with no members.
/// </summary>
public class ColibriClickOnceHandler
{
}
