/*
 * Mutable production data entry keyed by a settable Guid oid, holding name, total and can amounts,
 * can counts and produced date. Its setters are plain auto-properties that call no notification
 * helper.
 */
using System;
using ObriLin.Core.Notification;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Ui.Library.Models
{
  public class ProductionDataModel : AdvancedNotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
  {
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public double? TotalAmount { get; set; }

    public double? CanAmount { get; set; }

    public int? NumberOfCans { get; set; }

    public int? NumberProducedCans { get; set; }

    public DateTime? ProducedDate { get; set; }
  }
}
