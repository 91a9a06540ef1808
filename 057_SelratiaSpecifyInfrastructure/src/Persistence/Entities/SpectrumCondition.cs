/*
 * Describes the conditions that a group of spectra share: mode, geometry, instrument and origin
 * details, and the grid on which each spectrum's values lie. Spectrums starts as an empty list, so
 * it is not null on a newly created object.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class SpectrumCondition
    {
        public Guid SpectrumConditionsOid { get; set; }


        public string Mode { get; set; }
        // unknown values here, current values are:
        // for reflectance: SPECTRAL_CURVE_MODE_REFLECTANCE, SPECTRAL_CURVE_MODE_REFLECTANCE_D1I, SPECTRAL_CURVE_MODE_REFLECTANCE_D10I
        // for bandpass: SPECTRAL_CURVE_MODE_REFLECTANCE_CI MODE_REFLECTANCE_RAW
        // for sharpness: SPECTRAL_CURVE_MODE_REFLECTANCE_SHARPNESS,
        // for filter, SPECTRAL_CURVE_MODE_FILT_SLOPE (F01OrangeSeg6Trans)
        // for opacity:  SPECTRAL_CURVE_MODE_OPACITY_25UM     SPECTRAL_CURVE_MODE_OPACITY_751UM
        // for transmission: SPECTRAL_CURVE_MODE_TRANSMISSION, SPECTRAL_CURVE_MODE_TRANSMISSION_SEGMENT5
        // for yellowness: SPECTRAL_CURVE_MODE_YELLOWNESS
        
        public string Geometry { get; set; }

        public string Specular { get; set; }

        /// <summary>
        /// These define the x position of each value in a spectrum's Ydata: value n (from zero)
        /// sits at FirstValue + n × Step. For example, FirstValue 400 and Step 10 put the third
        /// value at 420. ValuesCount gives how many values there are, and all three are nullable.
        /// </summary>
        public int? FirstValue { get; set; }
        public int? Step { get; set; }
        public int? ValuesCount { get; set; }

        public string Xunit { get; set; }
        public string Yunit { get; set; }
        public string Origin { get; set; }
        
        
        public string InstrumentSupplier { get; set; }
        
        
        public string InstrumentType { get; set; }
        
        
        public string InstrumentSerialNumber { get; set; }
        
        
        public string OriginInfo { get; set; }

        public string Aperture { get; set; }
        
        public int? CutOff { get; set; }
        
        public int? BandpassCorrectedState { get; set; }
        
        public virtual ICollection<Spectrum> Spectrums { get; set; } = new List<Spectrum>(); 
    } 
}
