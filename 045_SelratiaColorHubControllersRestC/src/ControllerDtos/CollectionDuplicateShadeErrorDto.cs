/*
 * Holds an error payload: a type, a collection id, a color id, a shade name and a message, each
 * exposed as an init property.
 */
namespace Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;

public record CollectionDuplicateShadeErrorDto(string Type, Guid CollectionId, Guid ColorId, string ShadeName, string Message)
{
    public string Type { get; init; } = Type;
    public Guid CollectionId { get; init; } = CollectionId;
    public Guid ColorId { get; init; } = ColorId;
    public string ShadeName { get; init; } = ShadeName;
    public string Message { get; init; } = Message;
}
