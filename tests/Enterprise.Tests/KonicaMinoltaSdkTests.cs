/*
 * Checks the conversion of a specular measurement setting: Sce must yield the GEOMETRY_D8 geometry
 * with SPEX specular, and MeasurementConditionScie.None must be refused.
 */
using System;
using KonicaMinoltaCmSdk;
using Selratia.Spectrometer.Abstractions.Constants;
using Xunit;

namespace Enterprise.Tests
{
    public class KonicaMinoltaSdkTests
    {
        [Fact]
        public void SpecularSettingMapsToGeometryAndUnsetIsRefused()
        {
            ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(MeasurementConditionScie.Sce,
                out var geometry, out var specular);
            Assert.Equal(GeometryType.GEOMETRY_D8, geometry);
            Assert.Equal(SpecularType.SPEX, specular);

            // None has no geometry to map to, so the converter is expected to throw
            // ArgumentException rather than fill the out values.
            Assert.Throws<ArgumentException>(() =>
                ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(MeasurementConditionScie.None,
                    out _, out _));
        }
    }
}
