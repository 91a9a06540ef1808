/*
 * Kind of effect finish: None (0, the default), Special, Pearlescent or Metallic.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

public enum EffectsTypeEnum
{
    [Display(Name = nameof(None))] None,
    [Display(Name = nameof(Special))] Special,
    [Display(Name = nameof(Pearlescent))] Pearlescent,
    [Display(Name = nameof(Metallic))] Metallic,
}
