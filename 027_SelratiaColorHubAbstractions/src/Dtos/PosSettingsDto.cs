/*
 * Carries one named setting with its text value and id. PosSettingsWithTypeDto carries the same
 * three values plus a PosSettingsDtoEnum type. Both are read-only after construction.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosSettingsDto(string name, string value, Guid id)
{
    public string Name { get; } = name;

    public string Value { get; } = value;

    public Guid Id { get; } = id;
}

public class PosSettingsWithTypeDto(string name, string value, Guid id, PosSettingsDtoEnum type)
{
    public string Name { get; } = name;
    public string Value { get; } = value;
    public Guid Id { get; } = id;
    public PosSettingsDtoEnum PosSettingsEnum { get; } = type;
}
