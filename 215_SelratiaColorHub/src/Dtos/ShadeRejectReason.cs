/*
 * Reasons a shade can be rejected; Duplicate is 0, the default value.
 */
namespace Selratia.ColorHub.Dtos;

public enum ShadeRejectReason
{
    Duplicate = 0,
    Name,
    Geometry,
}
