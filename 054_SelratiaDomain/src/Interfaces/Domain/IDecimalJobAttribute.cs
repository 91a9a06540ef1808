/*
 * Internal contract for a job attribute with a settable number of decimals.
 */
namespace Selratia.Domain.Interfaces.Domain;

internal interface IDecimalJobAttribute
{
    int Decimals { get; set; }
}
