/*
 * Oid and display name pair for a condition preview. Wildcard builds an entry that displays as "*"
 * and carries WildcardOid, which is Guid.Empty.
 */
using System;
using Selratia.Domain.Abstractions;

namespace Selratia.Ui.Library.Models
{
  public class FactsConditionPreviewUiModel
  {
    public FactsConditionPreviewUiModel(Guid oid, string displayName)
    {
      Oid = oid;
      DisplayName = displayName;
    }

    public Guid Oid { get; }

    public string DisplayName { get; }

    public static FactsConditionPreviewUiModel Wildcard()
    {
      return new FactsConditionPreviewUiModel(WildcardOid, "*");
    }

    [DoNotSerializeToUi]
    public static Guid WildcardOid => Guid.Empty;
  }
}
