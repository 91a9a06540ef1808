/*
 * Mutable holder describing a can: its name, source id, nominal, prefilled, max and min amounts in
 * the given unit, and its components. The constructor assigns every property.
 */
using Selratia.ColorHub.Abstractions.Enums;
using System;
using System.Collections.Generic;
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriCanDto
  {
    public string Name { get; set; }
    public Guid SourceId { get; set; }
    public double Nominal { get; set; }
    public double Prefilled { get; set; }
    public double Max { get; set; }
    public double Min { get; set; }
    public UnitDtoEnum Unit { get; set; }

    /// <summary>
    /// Stored by reference as passed, so later changes to the caller's list show here too; null is
    /// accepted.
    /// </summary>
    public IList<ColibriCanComponentDto> Components { get; set; }

    public ColibriCanDto(string name, Guid sourceId, double nominal, double prefilled, double max, double min, UnitDtoEnum unit, IList<ColibriCanComponentDto> components)
    {
      Name = name;
      SourceId = sourceId;
      Nominal = nominal;
      Prefilled = prefilled;
      Max = max;
      Min = min;
      Unit = unit;
      Components = components;
    }
  }
}
