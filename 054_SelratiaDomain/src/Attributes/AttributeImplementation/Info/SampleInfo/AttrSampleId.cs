/*
 * Returns its own stored AttributeValue unchanged. InitDependencies is empty, so no other
 * attribute is watched.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrSampleId : AttributeCore<string>
{
    protected override void InitDependencies() { }
    protected override string CalculateValue() => AttributeValue;
}
