namespace ObriLin.Core;

/// <summary>
///     Is returned by certain methods when e.g. it should not be handled by the
///     BelvanoFramework but the called method is called by the client directly.
/// </summary>
public class Nothing
{
}
