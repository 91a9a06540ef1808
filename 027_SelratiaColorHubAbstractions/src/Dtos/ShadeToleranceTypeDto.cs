/*
 * Pairs a tolerance type's Guid id with its name, both read-only.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class ShadeToleranceTypeDto(Guid id, string name)
{
    public Guid Id { get; } = id;
    public string Name { get; } = name;
}
