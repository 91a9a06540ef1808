/*
 * Mutable template record whose thickness list is created once per instance. Callers fill it
 * through the property, which cannot be replaced.
 */
using System;
using System.Collections.Generic;

namespace Selratia.DORRORO.Colibri.Domain.Objects;

public class ColormatchTemplate
{
    public string? Name { get; set; }
    public Guid TemplateId { get; set; }
    public string? Comment { get; set; }

    public List<ThicknessObject> ThicknessObjects => thicknessObjects;

    private readonly List<ThicknessObject> thicknessObjects = new List<ThicknessObject>();
}
