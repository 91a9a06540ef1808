/*
 * Returns whatever colorimetry sample type is already stored in AttributeValue, with no
 * dependencies to watch or derive from.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info
{
    public class AttrColorimetrySampleType : AttributeCore<ColorimetrySampleType>
    {

        protected override void InitDependencies()
        {

        }
        protected override ColorimetrySampleType CalculateValue() => AttributeValue;
    }
}
