/*
 * Holds one limit setting within an illuminant limit: attribute and parent attribute ids, flags,
 * an optional limit value, inner and outer bounds and a named parameter map. Every setter is
 * private, so values are fixed at construction; the public constructor chains to the private one
 * with Guid.Empty as the id, while the private one accepts an explicit id.
 */
namespace Selvera.Evaluation.Domain.Models.TemplateAggregate;

public class TemplateIlluminantLimitConfiguration : DomainEntity<Guid>
{
    public Guid LimitAttributeType { get; private set; }
    public Guid ParentLimitAttributeType { get; private set; }
    public bool KeyAttributeForJobResult { get; private set; }
    public bool ManualEditedInnerLimitValues { get; private set; }
    public int? InnerLimitPercentOfLimit { get; private set; }
    public double? LimitValue { get; private set; }
    /// <summary>
    /// Lower bounds are nullable but upper bounds are not, so every configuration carries both
    /// upper values while either lower value may be missing.
    /// </summary>
    public double? LowerOuter { get; private set; }
    public double? LowerInner { get; private set; }
    public double UpperInner { get; private set; }
    public double UpperOuter { get; private set; }
    public Dictionary<string, double> Parameters { get; private set; }

    /// <summary>
    /// Exposed as a limit for callers; nothing in this class checks Parameters against it.
    /// </summary>
    public static readonly int MaxParametersLength = 2000;

    private TemplateIlluminantLimitConfiguration(Guid id,
        Guid limitAttributeType,
        Guid parentLimitAttributeType,
        bool keyAttributeForJobResult,
        bool manualEditedInnerLimitValues,
        int? innerLimitPercentOfLimit,
        double? limitValue,
        double? lowerOuter,
        double? lowerInner,
        double upperInner,
        double upperOuter,
        Dictionary<string, double> parameters)
        : base(id)
    {
        LimitAttributeType = limitAttributeType;
        ParentLimitAttributeType = parentLimitAttributeType;
        KeyAttributeForJobResult = keyAttributeForJobResult;
        ManualEditedInnerLimitValues = manualEditedInnerLimitValues;
        InnerLimitPercentOfLimit = innerLimitPercentOfLimit;
        LimitValue = limitValue;
        LowerOuter = lowerOuter;
        LowerInner = lowerInner;
        UpperInner = upperInner;
        UpperOuter = upperOuter;
        // The dictionary reference is stored as passed, so later changes made by the caller show
        // through here.
        Parameters = parameters;
    }

    public TemplateIlluminantLimitConfiguration(
        Guid limitAttributeType,
        Guid parentLimitAttributeType,
        bool keyAttributeForJobResult,
        bool manualEditedInnerLimitValues,
        int? innerLimitPercentOfLimit,
        double? limitValue,
        double? lowerOuter,
        double? lowerInner,
        double upperInner,
        double upperOuter,
        Dictionary<string, double> parameters)
        : this(Guid.Empty, limitAttributeType, parentLimitAttributeType, keyAttributeForJobResult,
            manualEditedInnerLimitValues, innerLimitPercentOfLimit, limitValue, lowerOuter, lowerInner, upperInner,
            upperOuter, parameters)
    {
    }
}
