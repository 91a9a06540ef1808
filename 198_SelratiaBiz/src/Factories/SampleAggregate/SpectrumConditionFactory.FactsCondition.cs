/*
 * Private condition object that records instrument, geometry, aperture, bandpass, specular and
 * filter facts for a spectrum. The spectrum format is fixed at construction. The filter type
 * property stores nothing itself, because both its getter and setter go through the class's
 * explicit IFilterTypePropertyInternals members.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SampleAggregate
{
    public partial class SpectrumConditionFactory : EntityFactoryBase<SpectrumCondition>, ISpectrumConditionFactory
    {   
        // Common. spectrum condition Private
        private partial class FactsConditionPrivate : IFactsCondition, ISpecularCondition, IFilterTypePropertyInternals
        {
            public FactsConditionPrivate(ColorQualitySpectrumFormat spectrumFormat)
            {
                this.spectrumFormat = spectrumFormat;
            }

            /// <summary>
            /// This is readonly and set only by the constructor, so GetFactsSpectrumFormat always
            /// returns the format this object was created with.
            /// </summary>
            private readonly ColorQualitySpectrumFormat spectrumFormat;

            public string Geometry { get; set; }
            public string InstrumentTypeId { get; set; }
            public string InstrumentSerialNumber { get; set; }
            public string Aperture { get; set; }
            public Selratia.Produce.Cq.Entities.Common.Enums.ColorQualityBandpassCorrectedState? BandpassCorrectedState { get; set; }
            public ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum SpecularTypeEnum { get; set; }
            public string FilterTypeId { get; set; }
            public int? CutOff { get; set; }

            // Common.SpectrumCondition
            public ColorQualityFilterType ColorQualityFilterType
            {
                get
                {
                    // The cast is required because explicitly implemented interface members can't
                    // be called through the class type itself.
                    return ((IFilterTypePropertyInternals)this).GetColorQualityFilterType();
                }

                set
                {
                    ((IFilterTypePropertyInternals)this).SetColorQualityFilterType(value);
                }
            }

            // Common.FactsCondition
            public ColorQualitySpectrumFormat GetFactsSpectrumFormat()
            {
                return spectrumFormat;
            }
        }
    }
}
