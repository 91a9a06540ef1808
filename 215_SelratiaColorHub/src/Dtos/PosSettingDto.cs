/*
 * Read-only name and value pair implementing IPosSetting, with the value kept as a string.
 */
using Selratia.ColorHub.Domain.Interfaces;

namespace Selratia.ColorHub.Dtos;

public class PosSettingDto : IPosSetting
{
    public PosSettingDto(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }
    public string Value { get; }
}
