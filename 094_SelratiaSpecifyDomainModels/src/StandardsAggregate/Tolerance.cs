/*
 * Lower and upper limits, each with an inner and an outer value, for one attribute type under one
 * IlluminantObserver. Any limit may be null, and the constructor stores them without checking
 * their order.
 */
using Selratia.Specify.Domain.Enums;

namespace Selratia.Specify.Domain.Models.StandardsAggregate;

public class Tolerance
{
   public Tolerance(Guid attributeTypeOid, IlluminantObserver illuminantObserver, double? lowerInner, double? lowerOuter, double? upperInner, double? upperOuter)
   {
      AttributeTypeOid = attributeTypeOid;
      IlluminantObserver = illuminantObserver;
      LowerInner = lowerInner;
      LowerOuter = lowerOuter;
      UpperInner = upperInner;
      UpperOuter = upperOuter;
   }

   public Guid AttributeTypeOid { get; set; }

   public IlluminantObserver IlluminantObserver { get; set; }

   public double? LowerInner { get; set; }

   public double? LowerOuter { get; set; }

   public double? UpperInner { get; set; }

   public double? UpperOuter { get; set; }
}
