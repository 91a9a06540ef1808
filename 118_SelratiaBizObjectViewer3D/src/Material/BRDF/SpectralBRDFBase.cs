/*
 * Builds the BRDF table spectrally. For each angle triple, CalculateSpectralBRDF is evaluated once
 * per spectrum sample, and the resulting spectrum is converted to an RGB colour through
 * ColorCoordinateEx under D65 settings. The spectrum is resampled to 31 values on assignment. The
 * constructor also turns the unmodified spectrum into BaseColor. SetSpectrum clears BufferLoaded
 * so the next draw rebuilds the texture.
 */
using OpenTK.Mathematics;

using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF
{
    public class SpectralBRDFBase : BRDFBase
    {
        protected int SpectrumSteps;

        private double[] spectrum;

        /// <summary>
        /// Arrays of any length other than 31 go through ConvertSpectrumFormat with a target of 31.
        /// A 31-value array is stored as is, without copying, and a null one throws on Length.
        /// </summary>
        protected double[] Spectrum
        {
            get
            {
                return spectrum;
            }
            set
            {
                if (value.Length != 31)
                    spectrum = Computation.SpectrumCalc.SpectrumHelper.ConvertSpectrumFormat(value,31);
                else
                    spectrum = value;
            }
        }

        public SpectralBRDFBase(double[] spectrum, int steps = 8, string name = "BRDF", string shaderName = "BRDF.frag")
            : base(steps, name, shaderName)
        {
            Spectrum = spectrum;
            // Uses the resampled length, so SpectrumSteps always agrees with Spectrum.
            SpectrumSteps = Spectrum.Length;
            var cc = new ColorCoordinateEx(Spectrum, SpectrumDescriptorImpl.DEFAULT_NO_GLOSS, Light.GetInstance(SpectrumSteps, 10, "D65", BandpassCorrectedState.Emission)
                                            , CoordCalcConditionImpl.D65_10_COORD_CALC_COND, BandpassCorrectedState.Absorption);
            // Each channel is truncated to a byte and passed to the byte Color4 constructor, which
            // scales it to 0..1.
            BaseColor = new Color4((byte)cc.R,
                                    (byte)cc.G,
                                    (byte)cc.B, (byte)255);
        }

        /// <summary>
        /// Receives one spectrum sample as intensity and returns the reflected value at that
        /// wavelength; the base version throws.
        /// </summary>
        protected virtual double CalculateSpectralBRDF(double thetaIn, double thetaOut, double phi, double intensity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Keeps the base table layout but never calls CalculateBRDF. Work grows as Steps cubed
        /// times SpectrumSteps: 16 steps and 31 samples make 126,976 evaluations and 4096 colour
        /// conversions.
        /// </summary>
        protected override Color4[,,] GenerateData()
        {
            //thetaIn form 0 to 90 deg
            //thetaOUt from 0 to 90 deg
            //phi from 0 to 180 deg
            Color4[,,] data = new Color4[Steps, Steps, Steps];
            for (int phiStep = 0; phiStep < Steps; phiStep++)
            {
                // Each angle is computed once at its own loop level rather than in the innermost
                // loop.
                double phi = GetAngle(phiStep, MathHelper.Pi);
                for (int thetaOutStep = 0; thetaOutStep < Steps; thetaOutStep++)
                {
                    double thetaOut = GetAngle(thetaOutStep, MathHelper.PiOver2);
                    for (int thetaInStep = 0; thetaInStep < Steps; thetaInStep++)
                    {
                        double thetaIn = GetAngle(thetaInStep, MathHelper.PiOver2);
                        // A fresh spectrum array per entry holds the reflected value at each
                        // sample.
                        var spDatum = new double[SpectrumSteps];
                        for (int i = 0; i < SpectrumSteps; i++)
                        {
                            double value = CalculateSpectralBRDF(thetaIn, thetaOut, phi, Spectrum[i]);
                            spDatum[i] = value;
                        }

                        var cc = new ColorCoordinateEx(spDatum, SpectrumDescriptorImpl.DEFAULT_NO_GLOSS, Light.GetInstance(SpectrumSteps, 10, "D65", BandpassCorrectedState.Emission)
                                            , CoordCalcConditionImpl.D65_10_COORD_CALC_COND, BandpassCorrectedState.Absorption);
                        data[phiStep, thetaOutStep, thetaInStep] = new Color4((byte)cc.R,
                                    (byte)cc.G,
                                    (byte)cc.B,(byte)255);
                    }
                }
            }
            DataGenerated = true;
            return data;
        }

        /// <summary>
        /// BaseColor and SpectrumSteps keep their constructor values.
        /// </summary>
        public void SetSpectrum(double[] spectrum)
        {
            Spectrum = spectrum;
            BufferLoaded = false;
        }

        /// <summary>
        /// Returns the stored array itself; changes to it reach the next table build, not the
        /// current texture.
        /// </summary>
        public double[] GetSpectrum()
        {
            return Spectrum;
        }
    }
}
