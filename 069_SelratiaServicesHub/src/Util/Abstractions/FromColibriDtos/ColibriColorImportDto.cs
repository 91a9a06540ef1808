/*
 * Mutable wrapper for a colour import: a list of colours, each paired with a bool, and an optional
 * specular geometry type code that is null when omitted.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriColorImportDto
  {
    public ColibriColorImportDto(IList<Tuple<ColibriColorDto, bool>> colors, string specularGeometryTypeCode = null)
    {
      Colors = colors;
      SpecularGeometryTypeCode = specularGeometryTypeCode;
    }

    public IList<Tuple<ColibriColorDto, bool>> Colors { get; set; }
    public string SpecularGeometryTypeCode { get; set; }
  }
}
