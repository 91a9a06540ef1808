/*
 * Batches as name and Uid strings, gathered with an error flag in a list wrapper.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;

[PublicAPI]
public class BatchDto
{
    public string Name { get; set; }
    public string Uid { get; set; }

}

[PublicAPI]
public class BatchesListDto
{
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public List<BatchDto> Batches { get; set; } = new();
    public bool ErrorDetected { get; set; }
}
