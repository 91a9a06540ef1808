/*
 * Immutable UI row for a standard, holding an optional color preview and name, CIE L, a and b
 * values, a creation time and an optional modification time. Only CreatedAt is non-nullable. Oid
 * is inherited from ModelBase and set by the constructor.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Ui.Library.Models
{
  public class SkuStandardUiModel : ModelBase
  {
    public SkuStandardUiModel(Guid oid, string? colorPreview, string? name, double? cieL, double? cieA, double? cieB, DateTime createdAt, DateTime? modifiedAt)
    {
      Oid = oid;
      ColorPreview = colorPreview;
      Name = name;
      CieL = cieL;
      CieA = cieA;
      CieB = cieB;
      CreatedAt = createdAt;
      ModifiedAt = modifiedAt;
    }

    public string? ColorPreview { get; }

    public string? Name { get; }

    public double? CieL { get; }

    public double? CieA { get; }

    public double? CieB { get; }

    public DateTime CreatedAt { get; }

    public DateTime? ModifiedAt { get; }
  }
}
