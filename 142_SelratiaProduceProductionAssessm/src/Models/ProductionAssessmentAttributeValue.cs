/*
 * Holds one cell of the attribute grid: the attribute, a tolerance condition index, a
 * facts-condition label, a physical and a predicted value each paired with a colour string, and
 * the tolerance ranges for the attribute. Every property is read-only and set once by the
 * constructor.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Specify.Domain;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class ProductionAssessmentAttributeValue
{
    public ProductionAssessmentAttributeValue(int sortOrder,
                                        System.Guid attributeOid,
                                        int toleranceConditionIndex,
                                        string factsConditionLabel,
                                        string label,
                                        object valuePhysical,
                                        string passedIndexColorPhysical,
                                        object valuePredicted,
                                        string passedIndexColorPredicted,
                                        IReadOnlyCollection<IAssessmentToleranceLimit> toleranceRanges)
    {
        // Arguments are stored as given, with no null or range checks; ToleranceRanges keeps the
        // very collection reference the caller passed in.
        SortOrder = sortOrder;
        AttributeOid = attributeOid;
        ToleranceConditionIndex = toleranceConditionIndex;
        FactsConditionLabel = factsConditionLabel;
        Label = label;
        ValuePhysical = valuePhysical;
        PassedIndexColorPhysical = passedIndexColorPhysical;
        ValuePredicted = valuePredicted;
        PassedIndexColorPredicted = passedIndexColorPredicted;
        ToleranceRanges = toleranceRanges;
    }

    public int SortOrder { get; }
    public System.Guid AttributeOid { get; }
    public int ToleranceConditionIndex { get; }
    public string FactsConditionLabel { get; }
    public string Label { get; }
    /// <summary>
    /// Typed as object, so a value can be a boxed number, a string or null; code using it
    /// numerically must check the runtime type first, and the same holds for ValuePredicted.
    /// </summary>
    public object ValuePhysical { get; }
    public string PassedIndexColorPhysical { get; }
    public object ValuePredicted { get; }
    public string PassedIndexColorPredicted { get; }

    /// <summary>
    /// Contains all tolerance ranges for the formula attribute
    /// </summary>
    public IReadOnlyCollection<IAssessmentToleranceLimit> ToleranceRanges { get; }
}
