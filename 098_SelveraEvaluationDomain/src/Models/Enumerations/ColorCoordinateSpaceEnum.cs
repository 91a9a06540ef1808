/*
 * Lists color coordinate spaces, with Lab as the default zero value.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum ColorCoordinateSpaceEnum
{
    Lab,
    LCh,
    XYZ,
    RGB,
    Yxy
}
