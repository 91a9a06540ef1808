namespace Selratia.ColorHub.Abstractions.Dtos.ProductPush;

/// <summary>
/// Wraps a single product name for a name check request.
/// </summary>
public class PosProductCheckNameDto(string name)
{
    public string Name { get; } = name;
}
