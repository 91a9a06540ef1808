/*
 * Lists QTX specular types: included, excluded, or transmission.
 */
namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
public enum QtxSpecularTypeEnum
{
    SpecularIncluded,
    SpecularExcluded,
    Transmission
}
