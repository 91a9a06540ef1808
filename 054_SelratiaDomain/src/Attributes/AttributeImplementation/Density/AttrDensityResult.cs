/*
 * Computes parameter-driven density: on each calculation the filter standard is read from the
 * density parameter, mapping StatusE to E, StatusT to T and DIN to DIN, and the shared base does
 * the rest. Any other parameter value throws ArgumentOutOfRangeException during calculation.
 */
using System;
using System.ComponentModel;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityResult : AttrDensityBase
    {
        public AttrDensityResult(IColibriLogger logger, IDensitometryCalculator densitometryCalculator, IDinDensitometryCalculator dinDensitometryCalculator) :
            base(logger, densitometryCalculator, dinDensitometryCalculator)
        {
        }

        protected override void InitDependencies()
        {
            base.InitDependencies();
            // The context's Settings property is watched alongside the spectra, so a changed
            // density type is picked up. The context must implement INotifyPropertyChanged, or
            // this cast throws.
            WatchPropertyChanges((INotifyPropertyChanged)Context, "Settings");
        }

        protected override DensitometryFilterStandardEnum DensityFilterType
        {
            get
            {
                var densityType = this.GetParameter<ParameterDensity>(AttributeType.Density.AttributeOid).Type;
                return densityType switch
                {
                    ParameterDensity.DensityTypeEnum.StatusE => DensitometryFilterStandardEnum.E,
                    ParameterDensity.DensityTypeEnum.StatusT => DensitometryFilterStandardEnum.T,
                    ParameterDensity.DensityTypeEnum.DIN => DensitometryFilterStandardEnum.DIN,
                    _ => throw new ArgumentOutOfRangeException($"unknown density type '{densityType}'")
                };
            }
        }
    }
}
