/*
 * Standards as name and Uid strings, gathered with an error flag in a list wrapper.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;

[PublicAPI]
public class StandardDto
{
    public string Name { get; set; }
    public string Uid { get; set; }
}

[PublicAPI]
public class StandardsListDto
{
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public List<StandardDto> Standards { get; set; } = new();
    public bool ErrorDetected { get; set; }
}
