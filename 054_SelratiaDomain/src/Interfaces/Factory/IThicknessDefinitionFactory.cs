/*
 * Declares several ways to create ThicknessDefinition objects: empty and bare instances, one from
 * ink-formulation data with an optional relative thickness, and one named from a colorant set
 * preview.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IThicknessDefinitionFactory
{
    ThicknessDefinition CreateEmpty();

    ThicknessDefinition CreateFromInkFormulation(string name, string info, DateTime creationDate,
        PrintProcess printProcess, double? relativeThickness);

    ThicknessDefinition Create(string name, ICommonColorantSetPreview colorantSetPreview);

    /// <summary>
    /// A full colorant set preview yields a List, so one call can produce several definitions.
    /// </summary>
    List<ThicknessDefinition> CreateRange(IColorantSetPreview colorantSetPreview);

    ThicknessDefinition CreateThicknessDefinition();
}
