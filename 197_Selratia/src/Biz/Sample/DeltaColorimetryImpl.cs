/*
 * Computes the colour difference between two sample rows once, in the constructor, and exposes
 * each result as a read-only value. Every delta is the second row minus the target row.
 */
using System;
using Selratia.Framework.Collections;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;

namespace Selratia.Biz.Sample
{
	public class DeltaColorimetryImpl
	{
		#region Fields

		readonly SampleDS.SampleRow sampleRowTarget;
		readonly SampleDS.SampleRow sampleRow2;

		readonly double delta_E;
		readonly double delta_L;
		readonly double delta_a;
		readonly double delta_b;
		readonly double delta_C;
		readonly double delta_H;
		readonly double delta_Contrast = 0.0;

		#endregion Fields

		#region Constructor

		public DeltaColorimetryImpl(SampleDS.SampleRow sampleRowTarget, SampleDS.SampleRow sampleRow2)
		{
			this.sampleRowTarget = sampleRowTarget;
			this.sampleRow2 = sampleRow2;

			delta_L = sampleRow2.L - sampleRowTarget.L;
			delta_a = sampleRow2.a - sampleRowTarget.a;
			delta_b = sampleRow2.b - sampleRowTarget.b;
			delta_C = sampleRow2.C - sampleRowTarget.C;
			// Delta_H takes its sign from the cross product of the two (a, b) vectors. It is +1
			// when target a times second b exceeds second a times target b, and -1 otherwise,
			// equality included.
			var sign = sampleRowTarget.a * sampleRow2.b > sampleRow2.a * sampleRowTarget.b ? 1.0 : -1.0;
			// Abs keeps the root real when rounding makes Δa²+Δb² slightly smaller than ΔC².
			delta_H = sign * Math.Sqrt(Math.Abs(delta_a * delta_a + delta_b * delta_b - delta_C * delta_C));
			// Euclidean distance over L, a and b: ΔL=12, Δa=3, Δb=4 gives √169 = 13.
			delta_E = Math.Sqrt(delta_a * delta_a + delta_b * delta_b + delta_L * delta_L);

			// If either row has no contrast value, Delta_Contrast keeps its initial 0.0.
			if (!sampleRowTarget.IsContrastNull() && !sampleRow2.IsContrastNull())
			{
				delta_Contrast = sampleRow2.Contrast - sampleRowTarget.Contrast;
			}
		}

		#endregion Constructor

		#region Properties

		public double Delta_E => delta_E;

		public double Delta_L => delta_L;

		public double Delta_a => delta_a;

		public double Delta_b => delta_b;

		public double Delta_Contrast => delta_Contrast;

		public double Delta_C => delta_C;

		public double Delta_H => delta_H;

		public SampleDS.SampleRow SampleRowTarget => sampleRowTarget;

		public SampleDS.SampleRow SampleRow2 => sampleRow2;

		#endregion Properties
	}
}
