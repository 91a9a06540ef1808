/*
 * Basis for formulation amounts: Weight is 0, the default, and Volume is 1.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum FormulationType
{
    Weight = 0,
    Volume = 1
}
