/*
 * Matches measured samples to reference standards by colour, giving each standard to at most one
 * sample, and reports error and warning codes. Callers size the arrays through a constructor, fill
 * each entry's spectrum, then call AssignColors. AssignColors converts every spectrum to LabCh and
 * tries three modes in turn: plain Lab distance, distance after lightness and chroma
 * normalisation, and hue angle alone. The two distance modes enumerate conflict-free
 * sample-to-standard paths with Split and rank them by average colour difference. They then
 * compare close rival paths with CheckStandardSwap to set a warning, while the hue mode uses a
 * priority-queue matching in HOnlyAssignColors and AssignStandard. Results land in each sample's
 * StandardIndex and Error and in this object's Error and Warning.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Selratia.Domain.Interfaces.Computation;
    using Domain.Computation;
    using Domain.Interfaces.Domain;
    using Implementations;

    /// <summary>
    /// Holds the input arrays and the outcome of the last run. Every AssignColors(mode) call
    /// rewrites sample coordinates, StandardIndex, Error and the object-level Error and Warning, so
    /// the results reflect only the last mode run.
    /// </summary>
    public class ColorAssignment
    {
        /// <summary>
        /// Indexed by the Error codes: 1 is FarFromAllStandards and 2 is FarFromAnyFreeStandard;
        /// GetError reads it.
        /// </summary>
        public static string[] ErrorText =
        {
            "", "FAR_FROM_ALL_STANDARDS", "FAR_FROM_ANY_FREE_STANDARD"
        };  // "" = no error

        /// <summary>
        /// Indexed by the codes CheckStandardSwap returns, with the same numbering as the private
        /// warning constants below.
        /// </summary>
        public static string[] WarningText =
        {
            "", "SAMPLES_ARE_CLOSE", "STANDARDS_ARE_CLOSE", "SAMPLE_IS_EQUALLY_CLOSE_TO_MORE_STANDARDS"
        }; // "" = no warning

        /// <summary>
        /// After a distance-mode run this holds the code of the last unassigned sample in index
        /// order, or 0; the hue-only mode clears it.
        /// </summary>
        public int Error = 0;

        /// <summary>
        /// Set from CheckStandardSwap only when more than one candidate path survives ranking;
        /// otherwise it stays 0.
        /// </summary>
        public int Warning = 0; // 1 - samples are close - reduced area distribution; 2 - standards are close; 3 - sample is equally close to more standards

        /// <summary>
        /// Converted to LabCh, and normalised in Normalize mode, alongside standards and samples on
        /// every run.
        /// </summary>
        public ColorAssignmentFulltone[] FullTones;
        /// <summary>
        /// Passed to ColorCoordFromSpectrum for every conversion; it is true unless the
        /// four-argument constructor sets it otherwise.
        /// </summary>
        private readonly bool gloss = true;

        public ColorAssignmentStandard[] Standards;

        public ColorAssignmentSample[] Samples;

        /// <summary>
        /// Colour-difference threshold for CheckStandardSwap: pairs closer than 1 count as
        /// indistinguishable.
        /// </summary>
        private const double MinDEdiff = 1;
        /// <summary>
        /// A standard is a candidate for a sample only below this difference, and leaving a sample
        /// unassigned costs exactly this much in the path sum, so any free candidate is cheaper
        /// than none.
        /// </summary>
        private const double MaxDe = 20;
        private const int FarFromAllStandards = 1;
        private const int FarFromAnyFreeStandard = 2;

        private const int SamplesAreClose = 1;
        private const int StandardsAreClose = 2;
        private const int SampleIsEqualyCloseToMoreStandards = 3;

        /// <summary>
        /// AssignColors tries these in declaration order, and that order decides ties between
        /// modes.
        /// </summary>
        private enum AssignmentModes
        {
            Standard,
            Normalize,
            OnlyH
        }

        /// <summary>
        /// Creates one empty entry per slot so callers can fill spectra in place. With zero
        /// samples, AssignColors returns 0 after the first mode.
        /// </summary>
        public ColorAssignment(int noOfFulltones, int noOfStandards, int noOfSamples)
        {
            FullTones = new ColorAssignmentFulltone[noOfFulltones];
            for (var i = 0; i < noOfFulltones; i++) FullTones[i] = new ColorAssignmentFulltone();

            Standards = new ColorAssignmentStandard[noOfStandards];
            for (var i = 0; i < noOfStandards; i++) Standards[i] = new ColorAssignmentStandard();

            Samples = new ColorAssignmentSample[noOfSamples];
            for (var i = 0; i < noOfSamples; i++) Samples[i] = new ColorAssignmentSample();
        }

        /// <summary>
        /// Same sizing as above, but lets callers turn gloss off for all spectrum conversions.
        /// </summary>
        public ColorAssignment(int noOfFulltones, int noOfStandards, int noOfSamples, bool glossIncluded) : this(
            noOfFulltones, noOfStandards, noOfSamples)
        {
            gloss = glossIncluded;
        }


        /// <summary>
        /// Stops at the first mode that assigns every sample. Otherwise it remembers the first mode
        /// with the highest count and runs that mode again. The rerun is needed because each run
        /// rewrites coordinates and assignments, and the object must end in the chosen mode's
        /// state. Example with 5 samples: Standard 3, Normalize 4 and OnlyH 4 lead to a final rerun
        /// of Normalize. If no mode assigns anything, Standard is rerun.
        /// </summary>
        public int AssignColors()
        {
            var max = 0;
            var modeMax = AssignmentModes.Standard;
            foreach (AssignmentModes mode in Enum.GetValues(typeof(AssignmentModes)))
            {
                var tmp = AssignColors(mode);
                if (tmp == Samples.Length) return tmp;
                if (tmp > max)
                {
                    max = tmp;
                    modeMax = mode;
                }
            }

            return AssignColors(modeMax);
        }

        /// <summary>
        /// Matches by hue alone. Each standard gets a sorted set of the samples whose hue lies
        /// within 180/n degrees of it, nearest first; with 4 samples that limit is 45°. Each
        /// standard then claims its nearest sample through AssignStandard. The method returns how
        /// many samples end with a standard and leaves sample Error codes to the caller.
        /// </summary>
        private int HOnlyAssignColors()
        {
            if (Samples.Length == 0)
                return 0;

            // Clears earlier results so AssignStandard can tell free samples, with a negative
            // index, from taken ones.
            foreach (var sample in Samples) sample.StandardIndex = -1;

            var DeltaHLim = 180.0 / Samples.Length;
            var hPriorityQueue = new SortedSet<DoubleInt>[Standards.Length];
            for (var i = 0; i < Standards.Length; i++)
            {
                hPriorityQueue[i] = new SortedSet<DoubleInt>();
                for (var j = 0; j < Samples.Length; j++)
                {
                    var delta = DeltaH(Samples[j], Standards[i]);
                    if (delta < DeltaHLim) hPriorityQueue[i].Add(new DoubleInt(delta, j));
                }
            }

            // Order matters: a later standard can displace an earlier one from a sample, which
            // sends the loser on to its next candidate.
            for (var i = 0; i < Standards.Length; i++) AssignStandard(i, hPriorityQueue);

            var noOfAssignedColors = 0;
            foreach (var sample in Samples)
                if (sample.StandardIndex >= 0)
                    noOfAssignedColors++;

            return noOfAssignedColors;
        }

        /// <summary>
        /// Gives a standard its nearest remaining sample. A free sample is taken at once. For a
        /// taken sample, the standard whose front entry has the smaller hue difference keeps it,
        /// and the loser drops that front entry and recurses to try its next sample. Every
        /// recursion follows a removal, so the process ends once sets run empty, and a standard
        /// with an empty set stays unassigned.
        /// </summary>
        private void AssignStandard(int standardIndex, SortedSet<DoubleInt>[] diffQueue)
        {
            if (diffQueue[standardIndex].Count > 0)
            {
                var firstFitting = diffQueue[standardIndex].GetEnumerator();
                firstFitting.MoveNext();
                var firstFittingSample = firstFitting.Current;
                int firstFittingSampleIndex = firstFittingSample.I;
                var oldAssignedStandardIndex = Samples[firstFittingSampleIndex].StandardIndex;
                if (oldAssignedStandardIndex < 0)
                {
                    Samples[firstFittingSampleIndex].StandardIndex = standardIndex;
                }
                else
                {
                    // Compares against the old standard's front entry, which is the entry through
                    // which that standard holds this sample.
                    var oldStandard = diffQueue[oldAssignedStandardIndex].GetEnumerator();
                    oldStandard.MoveNext();
                    var firstFittingOldStandard = oldStandard.Current;

                    // On a tie the standard already holding the sample keeps it, because only a
                    // strictly smaller difference displaces it.
                    if (firstFittingSample.D < firstFittingOldStandard.D)
                    {
                        Samples[firstFittingSampleIndex].StandardIndex = standardIndex;

                        diffQueue[oldAssignedStandardIndex].Remove(firstFittingOldStandard);
                        AssignStandard(oldAssignedStandardIndex, diffQueue);
                    }
                    else
                    {
                        diffQueue[standardIndex].Remove(firstFittingSample);
                        AssignStandard(standardIndex, diffQueue);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the hue gap in degrees on the circle, from 0 to 180. Angles above 180 are
        /// shifted down by 360, then a gap over 180 is folded back. For example, 350° and 10°
        /// become -10 and 10, giving 20.
        /// </summary>
        private static double DeltaH(ColorAssignmentFulltone sample1, ColorAssignmentFulltone sample2)
        {
            var sample1h = sample1.ColorCoordinate.h;
            while (sample1h > 180) sample1h -= 360;
            var sample2h = sample2.ColorCoordinate.h;
            while (sample2h > 180) sample2h -= 360;

            var diff = Math.Abs(sample1h - sample2h);
            return diff > 180 ? 360 - diff : diff;
        }

        /// <summary>
        /// Gets a Light for the given spectrum length from the global observer and illuminant
        /// settings.
        /// </summary>
        private static Light GetLight(int length) => (Light)LightFactory.GetInstance(length, (int)ColorimetryGlobals.OBSERVER, ColorimetryGlobals.ILLUMINANT, BandpassCorrectedState.Unknown);

        /// <summary>
        /// Runs one mode and returns the number of samples given a standard. Coordinates are
        /// recomputed from the spectra at the start, which keeps one mode's normalisation from
        /// leaking into the next. The distance modes then build per-sample candidate queues,
        /// enumerate paths with Split and keep the lowest average. Finally they write StandardIndex
        /// and Error for every sample.
        /// </summary>
        private int AssignColors(AssignmentModes assignMode)
        {
            var noOfAssignedColors = 0;

            var averageL = 0.0;
            foreach (var tmpStandard in Standards)
            {
                tmpStandard.ColorCoordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(tmpStandard.SpectrumOverWhite, GetLight(tmpStandard.SpectrumOverWhite.Length), gloss, BandpassCorrectedState.Unknown).LabCh;
                averageL += tmpStandard.ColorCoordinate.L;
            }

            // The mean L of the standards is the common lightness target for Normalize mode; it is
            // 0 when there are no standards.
            averageL = Standards.Length != 0 ? averageL / Standards.Length : 0;

            foreach (var tmpFullTone in FullTones)
                tmpFullTone.ColorCoordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(tmpFullTone.SpectrumOverWhite, GetLight(tmpFullTone.SpectrumOverWhite.Length), gloss, BandpassCorrectedState.Unknown).LabCh;

            foreach (var tmpSample in Samples)
                tmpSample.ColorCoordinate = ColorCoordinateCalculator.ColorCoordFromSpectrum(tmpSample.SpectrumOverWhite, GetLight(tmpSample.SpectrumOverWhite.Length), gloss, BandpassCorrectedState.Unknown).LabCh;

            // Hue-only mode resets all codes because HOnlyAssignColors sets none, so an unassigned
            // sample carries Error 0 in this mode.
            if (assignMode == AssignmentModes.OnlyH)
            {
                Error = 0;
                Warning = 0;
                foreach (var sample in Samples) sample.Error = 0;
                return HOnlyAssignColors();
            }

            if (assignMode == AssignmentModes.Normalize)
            {
                foreach (var tmpStandard in Standards)
                {
                    var cc = tmpStandard.ColorCoordinate;
                    NormalizeColor(ref cc, averageL);
                    tmpStandard.ColorCoordinate = cc;
                }

                foreach (var tmpFullTone in FullTones)
                {
                    var cc = tmpFullTone.ColorCoordinate;
                    NormalizeColor(ref cc, averageL);
                    tmpFullTone.ColorCoordinate = cc;
                }

                foreach (var tmpSample in Samples)
                {
                    var cc = tmpSample.ColorCoordinate;
                    NormalizeColor(ref cc, averageL);
                    tmpSample.ColorCoordinate = cc;
                }
            }

            // Each sample's queues start with -1 at cost MaxDe, the option of leaving it
            // unassigned. Because -1 is never excluded, every path can always be extended and
            // Split never runs out of paths.
            var possibleCombinations = new Queue<int>[Samples.Length];
            var deCombinations = new Queue<double>[Samples.Length];
            for (var i = 0; i < Samples.Length; i++)
            {
                possibleCombinations[i] = new Queue<int>();
                deCombinations[i] = new Queue<double>();
                possibleCombinations[i].Enqueue(-1);
                deCombinations[i].Enqueue(MaxDe);
            }

            CheckWithRespectToDe(Standards, Samples, MaxDe, possibleCombinations, deCombinations);

            Queue<int[]> possiblePaths = new();
            Queue<double> deAvgPaths = new();
            Split(possibleCombinations, deCombinations, possiblePaths, deAvgPaths);

            // A single path needs no ranking. With more paths the list is sorted, and above ten
            // paths it is cut to the best ten, minus any that are more than 5% above the best
            // average.
            if (possiblePaths.Count > 1)
            {
                ReducePathsByDe(possiblePaths, deAvgPaths, 10, 0.05);
            }

            var coll = 0;
            if (possiblePaths.Count > 1)
                coll = CheckStandardSwap(possiblePaths, Standards, Samples);

            if (possiblePaths.Count > 0)
            {
                Error = 0; // No error
                // After sorting, the front of the queue holds the lowest average difference.
                var finalPath = possiblePaths.Peek();
                for (var i = 0; i < Samples.Length; i++)
                    if (finalPath[i] == -1)
                    {
                        Samples[i].StandardIndex = -1;
                        // A count of 1 means only the -1 seed is present, so no standard was
                        // within MaxDe. Otherwise the sample had candidates, but the chosen path
                        // gives it none.
                        if (possibleCombinations[i].Count == 1)
                        {
                            Samples[i].Error = FarFromAllStandards;
                            Error = FarFromAllStandards;
                        }
                        else
                        {
                            Samples[i].Error = FarFromAnyFreeStandard;
                            Error = FarFromAnyFreeStandard;
                        }
                    }
                    else
                    {
                        Samples[i].StandardIndex = finalPath[i];
                        Samples[i].Error = 0; // No error
                        noOfAssignedColors++;
                    }
            }
            else
            {
                foreach (var sample in Samples) { sample.Error = FarFromAllStandards; sample.StandardIndex = -1; }
                Error = FarFromAllStandards;
            }

            Warning = coll;

            return noOfAssignedColors;
        }

        /// <summary>
        /// Pulls chroma toward neutral the further L is from 50 and replaces L with averageL. L 70
        /// gives a divisor of 1 + 20/10 = 3, so a and b shrink to a third, while L 50 leaves them
        /// unchanged. The hue angle is kept because a and b are scaled equally.
        /// </summary>
        private static void NormalizeColor(ref IColorCoordLabCh colorCoordinate, double averageL)
        {
            var tmpnormalizeL = Math.Abs(colorCoordinate.L - 50);
            tmpnormalizeL = 1 + tmpnormalizeL / 10;
            var a = colorCoordinate.a / tmpnormalizeL;
            var b = colorCoordinate.b / tmpnormalizeL;
            var normalizeL = averageL;
            colorCoordinate = ColorCoordinateCalculator.LabChFromLab(normalizeL, a, b);
        }

        /// <summary>
        /// Every path after the first is compared with the first. The samples whose standard
        /// differs, and the standards involved, accumulate across rivals; -1 is never recorded as a
        /// standard. After each rival the method checks in order: two such samples within
        /// MinDEdiff, two such standards within MinDEdiff, then whether the two smallest
        /// sample-to-standard differences among them lie within MinDEdiff. It returns the first
        /// hit's code, or 0.
        /// </summary>
        private static int CheckStandardSwap(Queue<int[]> paths, IList<ColorAssignmentStandard> ccStandard, IList<ColorAssignmentSample> ccSample)
        {
            var ppathsa = paths.ToArray();
            var diffStandard = new Queue<int>();
            var diffSample = new Queue<int>();
            for (var i = 1; i < paths.Count; i++)
            {
                {
                    for (var j = 0; j < ppathsa[i].Length; j++)
                        if (ppathsa[i][j] != ppathsa[0][j])
                        {
                            if ((!diffStandard.Contains(ppathsa[i][j])) && ppathsa[i][j] != -1)
                                diffStandard.Enqueue(ppathsa[i][j]);

                            if ((!diffStandard.Contains(ppathsa[0][j])) && ppathsa[0][j] != -1)
                                diffStandard.Enqueue(ppathsa[0][j]);

                            if (!diffSample.Contains(j))
                                diffSample.Enqueue(j);
                        }

                    var diffStandards = diffStandard.ToArray();
                    var diffSamples = diffSample.ToArray();


                    for (var j = 0; j < diffSample.Count; j++)
                    for (var k = j + 1; k < diffSample.Count; k++)
                    {
                        var test = DeltaE(ccSample[diffSamples[j]].ColorCoordinate, ccSample[diffSamples[k]].ColorCoordinate);
                        if (test < MinDEdiff) return SamplesAreClose;
                    }

                    for (var j = 0; j < diffStandard.Count; j++)
                    for (var k = j + 1; k < diffStandard.Count; k++)
                        if (DeltaE(ccStandard[diffStandards[j]].ColorCoordinate, ccStandard[diffStandards[k]].ColorCoordinate) < MinDEdiff)
                            return StandardsAreClose;


                    // Tracks the smallest and second-smallest difference in one pass. For 3, 5 and
                    // 2 it ends with 2 and 3, a gap of 1, which does not warn.
                    var minDE = 999.0;
                    var minDE2 = 999.0;
                    for (var j = 0; j < diffSample.Count; j++)
                    for (var k = 0; k < diffStandard.Count; k++)
                    {
                        var actDE = DeltaE(ccStandard[diffStandards[k]].ColorCoordinate, ccSample[diffSamples[j]].ColorCoordinate);

                        if (actDE < minDE2)
                        {
                            if (actDE < minDE)
                            {
                                minDE2 = minDE;
                                minDE = actDE;
                            }
                            else
                            {
                                minDE2 = actDE;
                            }
                        }
                    }

                    if (Math.Abs(minDE - minDE2) < MinDEdiff) // Sample is equally close to more standards
                        return SampleIsEqualyCloseToMoreStandards;
                }
            }

            return 0;
        }

        /// <summary>
        /// Sorts paths by ascending average. Only when there are more than maxNoOfPaths does it
        /// keep the first maxNoOfPaths that lie within the tolerance of the best. Example with 10
        /// and 0.05: a best of 4.0 gives a limit of 4.2, so of the ten best those above 4.2 are
        /// dropped, and the eleventh path onward is removed.
        /// </summary>
        private static void ReducePathsByDe(Queue<int[]> paths, Queue<double> dEAvg, int maxNoOfPaths, double dEDiffToleraceFraction)
        {
            SortPaths(paths, dEAvg);

            if (paths.Count < 1)
                return;

            var maxDE = dEAvg.Peek() * (1 + dEDiffToleraceFraction);
            var origNoOfPaths = paths.Count;
            if (origNoOfPaths > maxNoOfPaths)
            {
                var i = 0;
                // Walks the first maxNoOfPaths sorted entries, dropping those over the limit and
                // rotating kept ones to the back. The untouched tail then sits at the front, where
                // the next loop removes it, leaving the survivors in sorted order.
                while (i < maxNoOfPaths && i < origNoOfPaths)
                {
                    if (paths.Count < 1)
                        return;
                    if (dEAvg.Peek() > maxDE)
                    {
                        paths.Dequeue();
                        dEAvg.Dequeue();
                    }
                    else
                    {
                        paths.Enqueue(paths.Dequeue());
                        dEAvg.Enqueue(dEAvg.Dequeue());
                    }

                    i++;
                }

                for (var j = maxNoOfPaths; j < origNoOfPaths; j++)
                {
                    paths.Dequeue();
                    dEAvg.Dequeue();
                }
            }
        }

        /// <summary>
        /// Insertion sort on copies, where indexes records each sorted slot's original position so
        /// the paths move with their averages. The strict &gt; keeps equal averages in their
        /// original order. Example: 5, 3, 4 sorts to 3, 4, 5 with indexes 1, 2, 0.
        /// </summary>
        private static void SortPaths(Queue<int[]> paths, Queue<double> dEAvg)
        {
            var dEAvgArr = dEAvg.ToArray();
            var pathsArr = paths.ToArray();
            var indexes = new int[dEAvg.Count];

            for (var i = 1; i < dEAvg.Count; i++)
            {
                var x = dEAvgArr[i];
                var j = i;
                while (j > 0 && dEAvgArr[j - 1] > x)
                {
                    dEAvgArr[j] = dEAvgArr[j - 1];
                    indexes[j] = indexes[j - 1];
                    j -= 1;
                }

                dEAvgArr[j] = x;
                indexes[j] = i;
            }

            paths.Clear();
            dEAvg.Clear();
            for (var i = 0; i < dEAvgArr.Length; i++)
            {
                paths.Enqueue(pathsArr[indexes[i]]);
                dEAvg.Enqueue(dEAvgArr[i]);
            }
        }


        /// <summary>
        /// Enumerates assignments breadth first. For each sample in turn, every current path is
        /// replaced by one copy per candidate standard the path does not already use (-1 may
        /// repeat), adding that candidate's difference to the running sum. Past 100 paths the set
        /// is sorted and cut to at most the 100 lowest sums, with a tolerance fraction of MaxDe
        /// times the sample count. The sums are finally divided by the sample count to give
        /// averages.
        /// </summary>
        private static void Split(Queue<int>[] allowedCombs, Queue<double>[] dECombs, Queue<int[]> paths,
            Queue<double> dEAvg)
        {
            double dETemp = 0;
            int[] path;
            path = new int[allowedCombs.Length];
            for (var i = 0; i < allowedCombs.Length; i++)
                path[i] = -1;

            // Starts from one path with every sample unassigned and a sum of 0.
            paths.Enqueue(path);
            dEAvg.Enqueue(dETemp);

            int noOfPaths;

            for (var i = 0; i < allowedCombs.Length; i++)
            {
                if (allowedCombs[i].Count != 0)
                {
                    noOfPaths = paths.Count;
                    for (var k = 0; k < noOfPaths; k++)
                    {
                        path = paths.Dequeue();
                        dETemp = dEAvg.Dequeue();
                        for (var j = 0; j < allowedCombs[i].Count; j++) // pocet vseobecnych standardov pre aktualnu vzorku
                        {
                            // Dequeuing then enqueuing rotates the candidate queues a full turn
                            // per path, so they end in their starting order for the next path.
                            var act = allowedCombs[i].Dequeue();
                            allowedCombs[i].Enqueue(act);
                            var dE = dECombs[i].Dequeue();
                            dECombs[i].Enqueue(dE);

                            var exists = false;
                            foreach (var t in path)
                                if (act == t && act != -1)
                                {
                                    exists = true;
                                    break;
                                }

                            if (!exists)
                            {
                                var path2 = (int[])path.Clone(); //nove vytvoreny smer
                                path2[i] = act;
                                paths.Enqueue(path2);
                                dEAvg.Enqueue(dE + dETemp);
                            }
                        }
                    }
                }

                if (paths.Count > 100) ReducePathsByDe(paths, dEAvg, 100, MaxDe * allowedCombs.Length);
            }

            noOfPaths = paths.Count;
            for (var i = 0; i < noOfPaths; i++)
            {
                dETemp = dEAvg.Dequeue();
                dEAvg.Enqueue(dETemp / allowedCombs.Length);
            }
        }

        /// <summary>
        /// Appends, for each sample, every standard whose difference is below maximumDe, in
        /// ascending standard order, behind the -1 seed. Loop bounds come from the Standards and
        /// Samples fields, while values come from the lists passed in; AssignColors passes those
        /// same arrays.
        /// </summary>
        private void CheckWithRespectToDe(IList<ColorAssignmentStandard> ccStandard, IList<ColorAssignmentSample> ccSample,
            double maximumDe, Queue<int>[] allowedCombs, IList<Queue<double>> dECombs)
        {
            for (var i = 0; i < Standards.Length; i++)
            {
                for (var j = 0; j < Samples.Length; j++)
                {
                    var dE = DeltaE(ccStandard[i].ColorCoordinate, ccSample[j].ColorCoordinate);
                    if (dE < maximumDe)
                    {
                        allowedCombs[j].Enqueue(i);
                        dECombs[j].Enqueue(dE);
                    }
                }
            }
        }

        /// <summary>
        /// CIE76 colour difference, the straight-line distance between the two points in L, a, b.
        /// Identical colours give 0, and L 50 against L 53 with equal a and b gives 3.
        /// </summary>
        private static double DeltaE(IColorCoordLabCh ccStandard, IColorCoordLabCh ccSample)
        {
            var Stl = ccStandard.L;
            var Sta = ccStandard.a;
            var Stb = ccStandard.b;
            var Sal = ccSample.L;
            var Saa = ccSample.a;
            var Sab = ccSample.b;

            return Math.Sqrt((Stl - Sal) * (Stl - Sal) + (Sta - Saa) * (Sta - Saa) + (Stb - Sab) * (Stb - Sab));
        }

        /// <summary>
        /// An out-of-range code maps to index 0, the empty text, instead of throwing.
        /// </summary>
        public static string GetError(int code)
        {
            if (code < 0 || code >= ErrorText.Length) code = 0;

            return ErrorText[code];
        }

        /// <summary>
        /// Uses the same clamping as GetError.
        /// </summary>
        public static string GetWarning(int code)
        {
            if (code < 0 || code >= WarningText.Length) code = 0;

            return WarningText[code];
        }
    }

    /// <summary>
    /// Orders entries by distance first and index second. A SortedSet therefore keeps distinct
    /// samples even at equal hue differences, and ties fall to the lower sample index.
    /// </summary>
    public class DoubleInt : IComparable<DoubleInt>

    {
        private readonly double d;
        private readonly int i;

        public DoubleInt(double d, int i)
        {
            this.d = d;
            this.i = i;
        }

        public double D => d;

        public int I => i;

        public int CompareTo(DoubleInt other)
        {
            var compareResult = d.CompareTo(other.d);
            if (compareResult == 0) compareResult = i.CompareTo(other.i);
            return compareResult;
        }
    }
}
