/*
 * Tolerance verdict tiers Approved, BorderLine, Rejected, numbered zero to two.
 */
namespace Selvera.Evaluation.Application.Dtos.Responses;

public enum ToleranceTierEnum
{
    Approved,
    BorderLine,
    Rejected
}
