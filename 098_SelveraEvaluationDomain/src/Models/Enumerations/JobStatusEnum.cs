/*
 * Job status values, numbered explicitly from Basic = 0 to Archived = 4.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum JobStatusEnum
{
    Basic = 0,
    Setup = 1,
    Production = 2,
    Completed = 3,
    Archived = 4
}
