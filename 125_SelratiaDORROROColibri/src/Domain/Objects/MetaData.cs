/*
 * Holds a per-instance list of colormatch templates, filled through the getter since the list
 * cannot be replaced.
 */
using System.Collections.Generic;

namespace Selratia.DORRORO.Colibri.Domain.Objects;

public class MetaData
{
    public List<ColormatchTemplate> ColormatchTemplates => colormatchTemplates;
    private readonly List<ColormatchTemplate> colormatchTemplates = new List<ColormatchTemplate>();
}
