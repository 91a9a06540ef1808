using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    /// <summary>
    /// One curve of Y values. Its wavelength axis comes from the FirstValue and Step fields in the
    /// linked SpectrumCondition.
    /// </summary>
    public class Spectrum
    {        
    
        public Guid SpectrumOid { get; set; }

        public Guid SampleSpectrumOid { get; set; }

        public Guid SpectrumConditionsOid { get; set; }

        /// <summary>
        /// Given FirstValue 400 and Step 10, the third value lies at 420.
        /// </summary>
        public string Ydata { get; set; }  // Y values, first value is at first value, second value is at first value + step, third value is at first value + 2*step


        // currently only known value is 'F10_reflectance'
        public string Discriminator { get; set; }
        
        /* Virtual */
        public virtual SpectrumCondition SpectrumConditions { get; set; }
    } 
}
