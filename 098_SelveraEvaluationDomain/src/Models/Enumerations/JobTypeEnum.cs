/*
 * Lists paint job kinds: single standard, multi standard, and multi-angle.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum JobTypeEnum
{
    PaintsSingleStandard,
    PaintsMultiStandard,
    PaintsMultiStandardMultiAngle,
}
