/*
 * Immutable pairing of a shade's display name and guid, set once at construction.
 */
using System;

namespace Selratia.Domain.Tuples.ColorManager;

public class ShadePreview
{
    public ShadePreview(string name, Guid shadeId)
    {
        Name = name;
        ShadeId = shadeId;
    }
    public Guid ShadeId { get; }
    public string Name { get; }
}
