/*
 * Reports the ambient temperature from the context as a limit-checked result compound. The context
 * must implement IHasAmbientTemperature. The temperature is converted to the user's format before
 * the limit evaluation.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo
{
    public class AttrAmbientTemperature : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        protected override void InitDependencies()
        {
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            var temperatureEntity = GetTypedContextWithCheck<IHasAmbientTemperature>().AmbientTemperature;
            var temperature = temperatureEntity?.GetValueInUserFormat();

            // A missing temperature entity or value becomes NaN, so CalcDoubleResultCompound still
            // receives a number and the result stays defined.
            return CalcDoubleResultCompound(temperature ?? double.NaN);
        }
    }
}
