namespace ObriLin.Core;

/// <summary>
/// Module with nothing to configure, for applications that need a module instance but register no
/// bindings.
/// </summary>
public class EmptyModule : BelvanoModule
{
    protected override void Configure()
    {
    }
}
