/*
 * Maps one row that ties a sample to a spectrum by key, with a sequence number, text, measurement
 * details and surface temperature, unit temperature and humidity readings; SpectrumOid is
 * nullable, so a row may hold no spectrum key.
 */
using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class SampleSpectrum
    {
        public Guid SampleSpectrumOid { get; set; }
        public Guid SampleOid { get; set; }
        public Guid? SpectrumOid { get; set; }
        public int Sequence { get; set; }
        public string Text { get; set; }
        public int? MeasurementId { get; set; }
        public DateTime? CreationDate { get; set; }
        public string SelratiaUser { get; set; }
        public double? SurfaceTemperature { get; set; }
        public double? UnitTemperature { get; set; }
        public double? Humidity { get; set; }
        
        /* Virtual */
        public virtual Sample SampleO { get; set; }
        
        /* Virtual */
        public virtual Spectrum Spectrum { get; set; }

    }
}
