/*
 * Mutable record of a substrate with CIE values, status and measurements. StatusEnum is not
 * nullable, so an unset status reads as Undefined, while Measurements stays null until assigned.
 */
using Selratia.Specify.Domain.Enums;

namespace Selratia.Specify.Domain.Models.StandardsAggregate;

public class SubstrateDetail
{
   public Guid Oid { get; set; }

   public string? Name { get; set; }

   public string? ColorPreview { get; set; }

   public LifeCycleStatusEnum StatusEnum { get; set; }

   public double? CieL { get; set; }

   public double? CieA { get; set; }

   public double? CieB { get; set; }

   public double? CieC { get; set; }

   public double? CieH { get; set; }

   public DateTime CreationDate { get; set; }

   public DateTime? ModificationDate { get; set; }

   public string Id { get; set; }

   public List<SpectrumDetails> Measurements { get; set; }
}
