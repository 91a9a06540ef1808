/*
 * Pairs an illuminant/observer code with the name displayed for it.
 */
namespace Selratia.ColorHub.Dtos;

public class IlluminantObserverDto
{
    public IlluminantObserverDto(string displayName, string code)
    {
        DisplayName = displayName;
        Code = code;
    }

    public string DisplayName { get; }
    public string Code { get; }
}
