/*
 * Joins the preview values of all color preview attributes in the collection into one string
 * separated by semicolons, and watches that attribute type for changes.
 */
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// concatenated hex-values of all colored preview values in sequence
/// </summary>
public class AttrSequenceColorPreview : AggregateAttribute<string>,
                                        IJobSequenceEvalAttr
{
    protected override void InitDependencies()
    {
        AttributeCollectionContext.RegisterWatch<AttrColorPreview>(this);
    }

    protected override string CalculateValue()
    {
        IList<AttrColorPreview> attrs = AttributeCollectionContext.GetAttributes<AttrColorPreview>();

        var sb = new System.Text.StringBuilder();
        // Counts the items still to come, so no separator follows the last value.
        int i  = attrs.Count - 1;

        // Example: three values a, b and c give a;b;c; an empty collection gives an empty string.
        foreach (AttrColorPreview attr in attrs)
        {
            sb.Append(attr.Value);

            if (i != 0)
            {
                sb.Append(";");
            }

            i--;
        }

        return sb.ToString();
    }
}
