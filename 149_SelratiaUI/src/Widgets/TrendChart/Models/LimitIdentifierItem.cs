/*
 * Wraps an AttributeType as a readable name and oid pair, using its display name and its attribute
 * oid.
 */
using System;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Ui.Widgets.TrendChart.Models;

public class LimitIdentifierItem : IHasReadableNameAndOid
{
    private readonly AttributeType attributeType;

    public LimitIdentifierItem(AttributeType attributeType) => this.attributeType = attributeType;

    public string Name => attributeType.DisplayName;

    public Guid Oid => attributeType.AttributeOid;
}
