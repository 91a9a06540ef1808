/*
 * A Standard subtype that holds one link to a MasterStandard, kept in a private field and written
 * only through SetValue with the property name.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.SampleAggregate
{
    public class DependentStandard : Standard
    {
        MasterStandard masterSample;
        [ReverseNavigationProperty(PropertyAlias = "MaSa")]
        public virtual MasterStandard MasterSample
        {
            get { return masterSample; }
            set { this.SetValue(ref masterSample, value, "MasterSample"); }
        }

        public void SetMasterSample(MasterStandard newMasterStandard)
        {
            // Assigns through the property rather than the field, so the SetValue call in the
            // setter runs here too.
            MasterSample = newMasterStandard;
        }
    }
}
