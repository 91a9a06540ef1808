/*
 * Describes one row of the attribute grid: a key, the attribute type it belongs to, a label, a
 * sort position and the values in the row. The properties are fixed at construction, though the
 * list they expose can still be changed.
 */
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class ProductionAssessmentAttributeRow
{
    public ProductionAssessmentAttributeRow(string rowKey, System.Guid attributeTypeOid, string label, int sortOrder, List<ProductionAssessmentAttributeValue> attributeValues)
    {
        RowKey = rowKey;
        AttributeTypeOid = attributeTypeOid;
        Label = label;
        SortOrder = sortOrder;
        AttributeValues = attributeValues;
    }

    public string RowKey { get; }
    public System.Guid AttributeTypeOid { get; }
    public string Label { get; }
    public int SortOrder { get; }
    public List<ProductionAssessmentAttributeValue> AttributeValues { get; }
}
