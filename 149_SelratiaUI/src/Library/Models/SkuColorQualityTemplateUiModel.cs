/*
 * Immutable UI row for a color quality template, holding name, owner, modification time and a
 * StartJobModel. Oid is inherited from ModelBase and set by the constructor.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Ui.Library.Models
{
  public class SkuColorQualityTemplateUiModel : ModelBase
  {
    public SkuColorQualityTemplateUiModel(Guid oid, string? name, string? owner, DateTime? modifiedAt, StartJobModel startJobModel)
    {
      Oid = oid;
      Name = name;
      Owner = owner;
      ModifiedAt = modifiedAt;
      StartJobModel = startJobModel;
    }

    public string? Name { get; }

    public string? Owner { get; }

    public DateTime? ModifiedAt { get; }

    public StartJobModel StartJobModel { get; }
  }
}
