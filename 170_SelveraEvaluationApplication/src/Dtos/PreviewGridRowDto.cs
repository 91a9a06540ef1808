/*
 * Represents a preview grid row serialized as one flat attribute dictionary; the row's fixed
 * fields join that dictionary when it is assigned.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Application.Mappers;

namespace Selvera.Evaluation.Application.Dtos;

public record PreviewGridRowDto(
    System.Guid Id,
    PreviewGridRowTypeEnum Type,
    int? MeasurementSequenceNumber,
    bool Excluded)
{
    private IDictionary<string, object> _attributeValues = new Dictionary<string, object>();

    /// <summary>
    /// Kept out of JSON; these values appear there only as dictionary keys.
    /// </summary>
    [JsonIgnore]
    public System.Guid Id { get; init; } = Id;

    [JsonIgnore]
    public PreviewGridRowTypeEnum Type { get; init; } = Type;

    [JsonIgnore]
    public int? MeasurementSequenceNumber { get; init; } = MeasurementSequenceNumber;

    [JsonIgnore]
    public bool Excluded { get; init; } = Excluded;

    public IDictionary<string, object> AttributeValues
    {
        get => _attributeValues;
        // Runs after the primary constructor, so the fields are already set; keys are added to the
        // supplied dictionary itself, and Add throws on an existing key.
        init 
        { 
            _attributeValues = value; 
            _attributeValues.Add("id", Id);
            _attributeValues.Add("type", Type);
            _attributeValues.Add("excluded", Excluded);
            if(MeasurementSequenceNumber.HasValue)
                _attributeValues.Add("measurementSequenceNumber", MeasurementSequenceNumber);
        }
    }
}
