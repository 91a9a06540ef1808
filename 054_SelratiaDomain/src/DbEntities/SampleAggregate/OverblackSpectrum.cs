/*
 * A Spectrum subtype whose only state of its own is a reverse navigation to the OverwhiteSpectrum
 * that holds it as its paired spectrum.
 */
using Selratia.Domain.Abstractions;
namespace Selratia.Domain.DbEntities.SampleAggregate
{
    public class OverblackSpectrum : Spectrum
    {
    
        private OverwhiteSpectrum overwhiteSpectrum;
        [ReverseNavigationProperty(PropertyAlias = "OvSp")]
        public virtual OverwhiteSpectrum OverwhiteSpectrum { get => overwhiteSpectrum; set => this.SetValue(ref this.overwhiteSpectrum, value); }

    }
}
