namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// Used to control the result of <see cref="Abstractions.Interfaces.IEntity.ToString"/> 
/// i.e Color Quality has its name also in its key. we dont want to show this key.
/// </summary>
public interface IHasReadableName
{
    /// <summary>
    /// Name used in place of the key for display.
    /// </summary>
    string Name { get; }
}
