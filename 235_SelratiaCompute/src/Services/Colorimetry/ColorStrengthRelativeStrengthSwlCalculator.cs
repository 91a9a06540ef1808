/*
 * Computes relative colour strength at a single spectral point chosen from the standard spectrum.
 * GetIndexOfLambdaMax picks the point of lowest standard reflectance, and StrengthSwl reads the
 * Kubelka-Munk value there for both the standard and the sample. Their ratio is the strength, and
 * the point is reported as wavelength 360 + 10·index.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using static Selratia.Compute.Services.Colorimetry.KubelkaMunkTransform;

namespace Selratia.Compute.Services.Colorimetry
{
	public class ColorStrengthRelativeStrengthSwlCalculator : ColorStrengthCalculatorBase, IColorStrengthRelativeStrengthSwlCalculator
	{
		public ColorStrengthResultDto Calculate(ColorStrengthParametersDto parameters)
		{
			int indexLambdaMax = GetIndexOfLambdaMax(parameters.StdSpectrum.SpectralData);
			double stdStrengthSwl = StrengthSwl(parameters.StdSpectrum, parameters.KubelkaMunkBoundaryCondition, indexLambdaMax);
			double influence = this.StrengthSwl(parameters.SampleSpectrum, parameters.KubelkaMunkBoundaryCondition, indexLambdaMax) / stdStrengthSwl;
			// Index 19 gives 550 nm.
			int wavelength = 360 + Convert.ToInt32(10 * indexLambdaMax);
			return this.GetColorStrengthResult(parameters, ColorStrengthMethodEnum.ColorStrengthSum, influence, wavelength, ColorDepthEnum.NONE);
		}

		private static int GetIndexOfLambdaMax(double[] reflectionValues)
		{
			// The strict comparison keeps the first point on ties, and an empty array returns 0.
			int index = 0; // Index fÒr lamda-Max
			double max = double.MaxValue;
			int i = 0;
			foreach (double value in reflectionValues)
			{
				if (value < max)
				{
					index = i;
					max = value;
				}
				i++;
			}
			return index;
		}

		private double StrengthSwl(SpectrumDto reflectionValues, KubelkaMunkBoundaryCondition kubelkaMunkBoundaryCondition, int indexlambdaMax)
		{
			// The whole curve is converted but only the chosen point is read, so the index must
			// lie within its length.
			return KdSFromReflection(reflectionValues.SpectralData, kubelkaMunkBoundaryCondition, reflectionValues.IsGlossIncluded(), reflectionValues.ApplySaundersonCorrection())[indexlambdaMax];
		}
	}
}
