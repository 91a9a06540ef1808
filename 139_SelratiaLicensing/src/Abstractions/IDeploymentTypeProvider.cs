namespace Selratia.Licensing.Abstractions;

/// <summary>
/// Tells how the program was deployed, which decides where licence files are looked for.
/// </summary>
public interface IDeploymentTypeProvider
{
    bool IsClickOnce { get; }
}
