/*
 * Bundles a session id with its list of measurements, using short JSON keys like MeasurementDto.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Selratia.Emeas.Abstractions.IotCommunication.Dtos;

public class MeasurementsDataForSessionDto
{
    [JsonProperty("RaSeId")]
    public string RamSessionId { get; set; }

    [JsonProperty("MeList")]
    public IList<MeasurementDto> Measurements { get; set; }
}
