/*
 * A named POS setting whose value is held as a string.
 */
namespace Selratia.ColorHub.Domain.Interfaces;

public interface IPosSetting
{
    public string Name { get; }
    public string Value { get; }
}
