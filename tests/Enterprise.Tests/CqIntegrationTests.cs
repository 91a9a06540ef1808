using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Xunit;

namespace Enterprise.Tests
{
    public class CqIntegrationTests
    {
        [Fact]
        public void CqDeltaTypeMapsByNameAndAnUnknownNumberFallsBackToUnknown()
        {
            // The limit identifier of a Cq limit rests on this: names match, numbers do not matter,
            // and a value the Cq enum does not define becomes UNKNOWN instead of throwing.
            Assert.Equal(DELTA_TYPE.E2000, CQDELTA_TYPEEnum.E2000.ToDELTA_TYPE());
            Assert.Equal(DELTA_TYPE.UNKNOWN, ((CQDELTA_TYPEEnum)12345).ToDELTA_TYPE());
        }

        [Fact]
        public void DeltaAttributeTypeFindsEachMetricByItsChartDeltaType()
        {
            // Each instance registers itself when the type is first used; a value without an
            // instance maps to Unknown.
            Assert.Same(DeltaAttributeType.DeltaE2000, DeltaAttributeType.FromEnum(CieLabChartDeltaTypeEnum.DeltaE2000));
            Assert.Same(DeltaAttributeType.Unknown, DeltaAttributeType.FromEnum(CieLabChartDeltaTypeEnum.CMetric));
        }
    }
}
