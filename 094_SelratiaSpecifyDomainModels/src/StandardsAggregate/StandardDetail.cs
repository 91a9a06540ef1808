/*
 * Mutable record of a color standard with its CIE values, deltas, offsets, substrate and folder,
 * plus its attached measurements, tolerances and custom properties.
 */
using Selratia.Specify.Domain.Enums;

namespace Selratia.Specify.Domain.Models.StandardsAggregate;

public class StandardDetail
{
   public Guid Oid { get; set; }

   public string Name { get; set; }

   public string? Memo { get; set; }

   public string? Id { get; set; }

   public LifeCycleStatusEnum? StatusEnum { get; set; }

   public double? CieL { get; set; }

   public double? CieA { get; set; }

   public double? CieB { get; set; }

   public double? CieC { get; set; }

   public double? CieH { get; set; }

   public double? Contrast { get; set; }

   public string? ColorPreview { get; set; }

   public double? DeltaE { get; set; }

   public double? DeltaE00 { get; set; }

   public DateTime CreationDate { get; set; }

   public DateTime? ModificationDate { get; set; }

   public SubstrateDetail? Substrate { get; set; }

   public Guid? FulltoneSampleOid { get; set; }

   public double? BreakdownLevel { get; set; }

   /// <summary>
   /// Has no initializer, so it stays null until assigned, whereas Tolerances and CustomProperties
   /// start as empty lists.
   /// </summary>
   public List<SpectrumDetails> Measurements { get; set; }

   public List<Tolerance> Tolerances { get; set; } = [];

   public List<CustomProperty> CustomProperties { get; set; } = [];

   public double? OffsetL { get; set; }

   public double? OffsetA { get; set; }

   public double? OffsetB { get; set; }

   public double? OffsetGloss { get; set; }

   public Guid FolderOid { get; set; }

   public string? FolderName { get; set; }
}
