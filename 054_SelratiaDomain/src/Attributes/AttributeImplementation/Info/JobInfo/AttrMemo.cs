/*
 * Returns its own stored AttributeValue unchanged and watches no other attributes.
 */
namespace Selratia.Domain.Attributes.AttributeImplementation.Info.JobInfo;

public class AttrMemo : AttributeCore<string>
{
    protected override void InitDependencies() { }
    protected override string CalculateValue() => AttributeValue;
}
