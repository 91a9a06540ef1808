/*
 * Computes a six-angle difference score between a standard and a sample, each given as a LabCh
 * list ordered like Angles. For each angle it divides lightness, chroma and hue differences by
 * weights. Those weights grow with how steeply the sample's L and C change between that angle and
 * the next one, and with the sample's chroma at 45°. The per-angle scores are then reduced to
 * their average and maximum.
 */
namespace Selratia.Compute.Services.Colorimetry;

using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

    public class DeltaAudi2000Calculator : IDeltaAudi2000Calculator
    {
        /// <summary>
        /// Measurement angles in degrees. Each input list must hold one entry per angle, in this
        /// order.
        /// </summary>
        private static readonly double[] Angles = [-15, 15, 25, 45, 75, 110];

        private const int Angle45Index = 3;
        private const int Angle75Index = 4;

        public IDeltaAudi2000 CalculateDeltaAudi2000(IList<LabChDto> standards, IList<LabChDto> samples,
            double kL = 1, double kC = 1, double kH = 1)
        {
            // Both lists must hold exactly six entries. A null list makes `?.Count` null, which
            // also fails this check. Either failure returns NaN average and max with an empty
            // array.
            if (standards?.Count != Angles.Length ||
                samples?.Count != Angles.Length)
            {
                return new DeltaAudi2000Dto(double.NaN, double.NaN, []);
            }

            // The sample's chroma at 45° feeds every weight below, so all six angles share it.
            double c45 = samples[Angle45Index].C;

            IList<double> deltaAudi2000 = new List<double>();


            for (int i = 0; i < Angles.Length; i++)
            {

                double delta = 0.0;

                double deltaL = samples[i].L - standards[i].L;
                double deltaa = samples[i].a - standards[i].a;
                double deltab = samples[i].b - standards[i].b;

                double factorTKE = 1.0;

                int angleI = i;

                // The end angles have no usable following neighbour of their own. At i = 0 (−15°)
                // the slope comes from 15°→25° with a factor of 1.2. At i = 5 (110°) it comes from
                // 75°→110° with a factor of 0.5. The middle angles use their own pair, for example
                // i = 2 uses 25°→45°.
                if (i == 0)
                {
                    factorTKE = 1.2;
                    angleI = 1;
                }
                else if (i == Angles.Length - 1)
                {
                    factorTKE = 0.5;
                    angleI = Angle75Index;
                }

                double differenceDeltaLab = Math.Abs(samples[angleI].L - samples[angleI + 1].L);
                // The angular gap turns a jump in L or C into a rate per degree. For example, the
                // span from 45° to 75° gives 30.
                double winkelDifferenz = Angles[angleI + 1] - Angles[angleI];
                double sL = factorTKE * Math.Pow(differenceDeltaLab / winkelDifferenz, 2.0 / 3.0) + 0.002 * c45 + 0.33;


                double deltaE00 =
                    Math.Sqrt(deltaL * deltaL + deltaa * deltaa + deltab * deltab);

                double deltaC0 = samples[i].C - standards[i].C;

                // Rounding can make the radicand slightly negative; it is then taken as zero.
                double weightedDeltaH =
                    Math.Sqrt(Math.Max(0, deltaE00 * deltaE00 - deltaL * deltaL - deltaC0 * deltaC0));

                double weightedDeltaC = Math.Abs(samples[angleI].C - samples[angleI + 1].C);

                double sC =
                    factorTKE * 1.478 * (weightedDeltaC / winkelDifferenz) + 0.014 * c45 + 0.27;
                double sH =
                    factorTKE * 0.8 * (weightedDeltaC / winkelDifferenz) + 0.004 * c45 + 0.3;
                // When sC falls below sH, both are set to their mean. For example, sC = 0.8 and sH
                // = 1.0 both become 0.9, so sC never ends below sH.
                if (sC < sH)
                {
                    sC = 0.5 * (sC + sH);
                    sH = sC;
                }

                delta += Math.Pow(deltaL / (kL * sL), 2.0);
                delta += Math.Pow(deltaC0 / (kC * sC), 2.0);
                delta += Math.Pow(weightedDeltaH / (kH * sH), 2.0);

                delta = Math.Sqrt(delta);

                deltaAudi2000.Add(delta);
            }

            // The list always holds six values here, so Max and Average cannot fail on an empty
            // sequence.
            double deltaAudi2000Max = deltaAudi2000.Max();

            DeltaAudi2000Dto result = new DeltaAudi2000Dto(deltaAudi2000.Average(), deltaAudi2000Max, deltaAudi2000.ToArray());
            return result;
        }
    }
