/*
 * Treats a job's dependent standards as one multi-color sample. ResultList walks
 * job.DependentStandardEnum and, for each standard, picks the job's result sequence whose OID
 * equals the job's OID, storing null where there is none. Most getters and setters read or write
 * through that list, and it is rebuilt on every access. Because each member walks the same
 * enumerator afresh, positions in DependentStandardList and ResultList line up index by index.
 * CalculateAutoAssign gathers spectra for samples, standards and fulltones, hands them to
 * ColorAssignment, and maps each sample back to a standard or to an error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Interfaces;
using Selratia.Computation.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

namespace Selratia.BusinessObject
{
    public class MultiColorSampleImpl : IMultiColorSample
    {
        private readonly IJob job = null;
        /// <summary>
        /// When true, the sequence filter keeps only the last sequence and ignores
        /// numberOfLastSamplesToShow.
        /// </summary>
        private readonly bool onlyLastSample = false;
        /// <summary>
        /// Passed straight to GetResultSequenceEnum when ResultList builds its entries.
        /// </summary>
        private readonly bool inactiveSamples = true;
        /// <summary>
        /// Int32.MinValue turns trimming off in ResultSequenceListFilterLastOnly; any other value
        /// keeps that many trailing sequences.
        /// </summary>
        private readonly int numberOfLastSamplesToShow = 3;

        /// <summary>
        /// Keeps the field defaults: inactive samples included, not last-only, and the last 3
        /// sequences kept.
        /// </summary>
        public MultiColorSampleImpl(IJob job)
        {
            this.job = job;
        }
        public MultiColorSampleImpl(IJob job, bool inactiveSamples, bool onlyLastSample, int numberOfLastSamplesToShow)
        {
            this.job = job;
            this.inactiveSamples = inactiveSamples;
            this.onlyLastSample = onlyLastSample;
            this.numberOfLastSamplesToShow = numberOfLastSamplesToShow;
        }

        /// <summary>
        /// Counts by walking a fresh enumerator on every read, so the cost grows with the number of
        /// standards.
        /// </summary>
        public int NumberOfDependentStandards
        {
            get
            {
                var tEnumerator = job.DependentStandardEnum;
                var tItemCount = 0;
                while (tEnumerator.MoveNext())
                    tItemCount++;

                return tItemCount;
            }
        }
        /// <summary>
        /// Returns null when tIndex is negative or past the end, because no count ever matches.
        /// </summary>
        public IDependentStandard GetDependentStandardAt(int tIndex)
        {
            var tEnumerator = job.DependentStandardEnum;
            var tItemCount = 0;
            while (tEnumerator.MoveNext())
            {
                if (tItemCount == tIndex)
                    return tEnumerator.Current;
                tItemCount++;
            }
            return null;
        }
        /// <summary>
        /// Matches by OID rather than by reference, so a different instance of the same standard is
        /// still found; returns -1 for null or when it is absent.
        /// </summary>
        public int GetIndexOf(IDependentStandard dep)
        {
            if (dep == null)
                return -1;

            var tEnumerator = job.DependentStandardEnum;
            var tItemCount = 0;
            while (tEnumerator.MoveNext())
            {
                if (dep.OID == tEnumerator.Current.OID)
                    return tItemCount;
                tItemCount++;
            }

            return -1;
        }

        /// <summary>
        /// Builds a new snapshot list on each read, so changing it does not affect the job.
        /// </summary>
        public IList<IDependentStandard> DependentStandardList
        {
            get
            {
                var tList = new List<IDependentStandard>();

                var tEnum = job.DependentStandardEnum;
                while (tEnum.MoveNext())
                    tList.Add(tEnum.Current);
                return tList;
            }
        }

        /// <summary>
        /// For each sequence whose standard has a fulltone, finds the sequence whose standard OID
        /// equals that fulltone's OID and links that sequence's physical sample as the fulltone of
        /// this sample. ResultList is rebuilt for the inner loop on every outer pass.
        /// </summary>
        public void AssignFulltoneSamples()
        {
            foreach (var tResultSequence in ResultList)
            {
                if (tResultSequence != null)
                {
                    if (tResultSequence.HasPhysicalSample && tResultSequence.DependentStandard.Fulltone != null)
                    {
                        IDependentStandard tFullToneStandard = tResultSequence.DependentStandard.Fulltone;
                        foreach (var tResultSequence2 in ResultList)
                        {
                            if (tResultSequence2 != null && tResultSequence2.DependentStandard.OID == tFullToneStandard.OID)
                            {
                                tResultSequence.PhysicalSample.Fulltone = (IDependentStandard)tResultSequence2.PhysicalSample;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used as a callback by GetResultSequenceEnum. For example, with 5 sequences and
        /// numberOfLastSamplesToShow 3, it skips 2 and keeps the last 3. In last-only mode an empty
        /// input gives an empty list. A value of 0 empties any non-empty list, because it skips
        /// Count items.
        /// </summary>
        public IList<IResultSequence> ResultSequenceListFilterLastOnly(IList<IResultSequence> list)
        {
            if (onlyLastSample)
            {
                IList<IResultSequence> returnList = new List<IResultSequence>();
                if (list.Count > 0)
                {
                    var tResultSequence = list[list.Count - 1];
                    returnList.Add(tResultSequence);
                }
                return returnList;
            }
            // Equals(Int32.MinValue) acts as the "show all" sentinel; lists no longer than the
            // limit are returned unchanged.
            if (!numberOfLastSamplesToShow.Equals(Int32.MinValue) && list.Count > numberOfLastSamplesToShow)
            {
                return list.Skip(Math.Max(0, list.Count() - numberOfLastSamplesToShow)).ToList();
            }
            return list;
        }

        /// <summary>
        /// Holds exactly one entry per dependent standard, in enumeration order, so its indexes
        /// match DependentStandardList. An entry is null when the standard has no result or no
        /// sequence with the job's OID.
        /// </summary>
        public IList<IResultSequence> ResultList
        {
            get
            {
                var tList = new List<IResultSequence>();
                var tEnum = job.DependentStandardEnum;
                while (tEnum.MoveNext())
                {
                    IResult tResult = job.GetResult(tEnum.Current); 
                    IResultSequence tResultSequence = null;
                    if (tResult != null)
                    {
                        // The filter runs before the OID match, so a matching sequence that the
                        // filter trims away leaves the entry null.
                        var tnumer = tResult.GetResultSequenceEnum(inactiveSamples, ResultSequenceListFilterLastOnly);

                        while (tnumer.MoveNext())
                        {
                            if (tnumer.Current?.OID == this.job.OID) 
                            {
                                tResultSequence = tnumer.Current;
                                break;
                            }
                        }
                    }
                    tList.Add(tResultSequence);
                }
                return tList;
            }
        }

        /// <summary>
        /// True when the job has no standards, or when any standard lacks a sequence or a physical
        /// sample on that sequence.
        /// </summary>
        public bool Incomplete
        {
            get
            {
                var tList = ResultList; 

                if (tList.Count == 0)
                    return true;

                foreach (var tResult in tList)
                    if (tResult == null || !tResult.HasPhysicalSample)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// True as soon as any single standard's sequence carries a physical sample.
        /// </summary>
        public bool HasPhysicalSample
        {
            get
            {
                foreach (var tResult in ResultList)
                    if (tResult != null && tResult.HasPhysicalSample)
                        return true;
                return false;
            }
        }
        /// <summary>
        /// Uses the same rule as GetResultSequenceAtLocation: a sequence counts only if it has a
        /// physical sample and its standard OID matches.
        /// </summary>
        public bool HasPhysicalSampleAtLocation(IDependentStandard dep)
        {
            foreach (var tResult in ResultList)
                if (tResult != null && tResult.HasPhysicalSample && tResult.DependentStandard.OID == dep.OID)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns null both when no sequence matches and when the matching sequence has no
        /// physical sample.
        /// </summary>
        public Selratia.Biz.Interfaces.ISample GetPhysicalSampleAtLocation(IDependentStandard dep)
        {
            var tResult = GetResultSequenceAtLocation(dep);
            if (tResult != null)
                return tResult.PhysicalSample;

            return null;
        }
        public Selratia.Biz.Interfaces.IResultSequence GetResultSequenceAtLocation(IDependentStandard dep)
        {
            foreach (var tResult in ResultList)
                if (tResult != null && tResult.HasPhysicalSample && tResult.DependentStandard.OID == dep.OID)
                    return tResult;
            return null;
        }
        /// <summary>
        /// Two paths. If a sequence exists for dep, missing substrate or white base on the sample
        /// are filled from the job and the sample is set on it. Otherwise a new sequence is created
        /// on the job's result for dep. Returns null when neither path applies.
        /// </summary>
        public IResultSequence SetPhysicalSampleAtLocation(IDependentStandard dep, Selratia.Biz.Interfaces.ISample physicalSample)
        {
            foreach (var tResult in ResultList)
            {
                if (tResult != null && tResult.DependentStandard.OID == dep.OID)
                {
                    // Only null properties are filled here, so values already on the sample are
                    // kept.
                    if (physicalSample != null)
                    {
                        if (physicalSample.Substrate == null)
                            physicalSample.Substrate = job.Substrate;
                        if (physicalSample.WhiteBase == null)
                            physicalSample.WhiteBase = job.WhiteBase;
                    }
                    tResult.SetPhysicalSample(physicalSample, false);

                    return tResult;
                }
            }

            {
                // result sequence does not exist, try to find the result instead 
                IResult tResult = job.GetResult(dep);
                // Unlike the first path, the job's substrate and white base overwrite the sample's
                // values here whenever the job's value is non-null.
                if (tResult != null && physicalSample != null)
                {
                    var substrate = job.Substrate;
                    if (substrate != null)
                        physicalSample.Substrate = substrate;
                    var whiteBase = job.WhiteBase;
                    if (whiteBase != null)
                        physicalSample.WhiteBase = whiteBase;

                    return tResult.CreateNewSequence(physicalSample);
                }
            }
            return null;
        }
        /// <summary>
        /// Only the first non-null sequence decides the result. Its sample's memo wins when the
        /// sample has a SampleRow and a non-empty memo; otherwise the sequence memo is returned.
        /// Returns an empty string when every entry is null.
        /// </summary>
        public string GetMemo()
        {
            foreach (var tResult in ResultList)
            {
                if (tResult != null)
                {
                    var tSample = tResult.PhysicalSample;
                    if (tSample != null && tSample.SampleRow != null && !string.IsNullOrEmpty(tSample.Memo))
                        return tSample.Memo;
                    else
                        return tResult.Memo;
                }
            }
            return "";
        }
        /// <summary>
        /// Writes the memo to every non-null sequence and to its physical sample, so GetMemo reads
        /// it back by either route.
        /// </summary>
        public void SetMemo(string memo)
        {
            foreach (var tResult in ResultList)
            {
                if (tResult != null)
                {
                    tResult.Memo = memo;
                    var tSample = tResult.PhysicalSample;
                    if (tSample != null)
                        tSample.Memo = memo;
                }
            }
        }
        /// <summary>
        /// Returns the name of the first sample found in standard order, or an empty string when no
        /// standard has a physical sample.
        /// </summary>
        public string GetSampleName()
        {
            foreach (var tResult in ResultList)
                if (tResult != null && tResult.HasPhysicalSample)
                    return tResult.PhysicalSample.Name;
            return "";
        }
        /// <summary>
        /// Reports the active state of the first sequence with a physical sample, and defaults to
        /// true when there is none.
        /// </summary>
        public bool GetSampleActive()
        {
            foreach (var tResult in ResultList)
                if (tResult != null && tResult.HasPhysicalSample)
                    return tResult.IsActive;
            return true;
        }
        public void SetCategory(string category)
        {
            foreach (var tResult in ResultList)
                if (tResult != null)
                    tResult.Category = category;
        }
        /// <summary>
        /// Reads from the first non-null sequence, even if it has no physical sample; SetCategory
        /// writes the value to all of them.
        /// </summary>
        public string GetCategory()
        {
            foreach (var tResult in ResultList)
                if (tResult != null)
                    return tResult.Category;

            return "";
        }
        /// <summary>
        /// Changes only sequences that have a physical sample. Each name is assigned only when it
        /// differs, and the result row is updated only if it exists.
        /// </summary>
        public void SetName(string name)
        {
            foreach (var tResult in ResultList)
            {
                if (tResult != null && tResult.HasPhysicalSample)
                {
                    if (tResult.PhysicalSample.Name != name)
                        tResult.PhysicalSample.Name = name;
                    if (tResult.ResultRow != null && tResult.ResultRow.Name != name)
                        tResult.ResultRow.Name = name;
                }
            }
        }
        /// <summary>
        /// Flips only the sequences whose state differs, and calls CalculatePassedInfo once, and
        /// only when at least one changed.
        /// </summary>
        public void SetActive(bool active)
        {
            bool tChanges = false;
            foreach (var tResult in ResultList)
            {
                if (tResult != null && tResult.IsActive != active)
                {
                    tResult.SetActive(active, false);
                    tChanges = true;
                }
            }

            if (tChanges)
                job.CalculatePassedInfo();
        }

        /// <summary>
        /// Deletes each existing sequence from its owning result by sequence number, then
        /// recalculates passed info even when nothing was deleted.
        /// </summary>
        public void Remove()
        {
            foreach (var tResult in ResultList)
                if (tResult != null)
                    tResult.Result.Delete(tResult.Sequence);

            job.CalculatePassedInfo();
        }

        /// <summary>
        /// Gets a pass state without keeping anything: it creates a temporary sequence with the
        /// sample, reads GetPassed for the job's slot, detaches the sample, and deletes the
        /// sequence. Returns UNDEFINED for null arguments or when the job has no result for the
        /// standard.
        /// </summary>
        public IPassed CheckPassed(IDependentStandard dependentStandard, ISample sample)
        {
            IPassed tRet = Passed.UNDEFINED;

            if (dependentStandard == null || sample == null)
                return tRet;

            // Store new sample in an empty result 
            IResult result = job.GetResult(dependentStandard);
            if (result != null)
            {
                // Create a new sequence 
                IResultSequence newSequence = result.CreateNewSequence(sample);

                // Get the result 
                tRet = newSequence.GetPassed(job.Slot);

                // Remove the sample physical info 
                newSequence.SetPhysicalSample(null, false);

                // Remove the new sequence 
                result.Delete(newSequence.Sequence);
            }
            return tRet;
        }

        /**
         * Returns a list containing the dependent standards that does not have a pyhical
         * sample assigned in the multicolorsample.
         * */
        public IList<IDependentStandard> GetUnassignedStandards()
        {
            // Relies on DependentStandardList and ResultList sharing indexes, so
            // standardList[tIndex] is the standard of the tIndex-th result entry.
            IList<IDependentStandard> standardList = DependentStandardList;
            IList<IDependentStandard> unassignedList = new List<IDependentStandard>();
            int tIndex = 0;
            foreach (var tResult in ResultList)
            {
                if (tResult == null || !tResult.HasPhysicalSample)
                {
                    unassignedList.Add(standardList[tIndex]);
                }
                tIndex++;
            }
            return unassignedList;
        }

        /// <summary>
        /// Returns null with a warning when either list is empty, when there are more samples than
        /// standards (for example, 4 samples and 3 standards gives the expect-count text with 3),
        /// or when a sample lacks a measurement for the job's slot. Otherwise it returns one entry
        /// per sample: a standard or a localized error string.
        /// </summary>
        public IList<object> CalculateAutoAssign(IList<IDependentStandard> standards, IList<Selratia.Biz.Interfaces.ISample> samples, out string warning)
        {
            warning = null;
            if (standards.Count == 0 || samples.Count == 0)
            {
                warning = Literals.Instance.GetLiteral("CANNOT_ASSIGN_SAMPLES");
                return null;
            }

            if (samples.Count > standards.Count)
            {
                warning = Literals.Instance.GetLiteral("TOO_MANY_SAMPLES_EXPECT") + " " + standards.Count;
                return null;
            }

            // measurements for the colored samples
            IList<ISpectrumMeas> measuredColoredSampleList = new List<ISpectrumMeas>(samples.Count);

            // measurements for the standards
            IList<ISpectrumMeas> measuredStandardList = new List<ISpectrumMeas>(standards.Count);
            // Maps each position in measuredStandardList back to its position in standards,
            // because standards without a measurement are skipped.
            IList<int> measuredStandardIndexList = new List<int>(standards.Count);

            // measurements for the fulltones
            IList<int> fulltonesIndexList = new List<int>(standards.Count);
            // Holds one entry per standard, in order: the index into measuredFullToneList, or -1
            // when no fulltone spectrum was loaded.
            IList<ISpectrumMeas> measuredFullToneList = new List<ISpectrumMeas>(standards.Count);

            // the slot used
            ISlot slot = job.Slot;

            // load measurements for samples
            foreach (var tSample in samples)
            {
                // A single unmeasured sample aborts the whole assignment; only the first
                // measurement for the slot is used.
                if (tSample.GetHasSpectrumMeasCollection(slot))
                {
                    var tMeasEnum = tSample.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
                    if (tMeasEnum.MoveNext())
                        measuredColoredSampleList.Add(tMeasEnum.Current);
                }
                else
                {
                    warning = Literals.Instance.GetLiteral("WRONG_MEASUREMENT");
                    return null;
                }
            }

            // load measuremenst for standard+fulltones
            foreach (var tStandard in standards)
            {
                bool tWasFulltoneLoaded = false;
                // load fulltone spectrum
                if (tStandard.Fulltone != null)
                {
                    IStandard tFulltone = tStandard.Fulltone;
                    // Falls back to the master standard when the fulltone itself has no
                    // measurement for this slot.
                    if (!tFulltone.GetHasSpectrumMeasCollection(slot))
                        tFulltone = tStandard.Fulltone.MasterStandard;

                    // check if we have a fulltone
                    if (tFulltone != null && tFulltone.GetHasSpectrumMeasCollection(slot))
                    {
                        var tMeasEnum = tFulltone.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
                        if (tMeasEnum.MoveNext())
                        {
                            ISpectrumMeas tMeas = tMeasEnum.Current;
                            measuredFullToneList.Add(tMeas);
                            // For example, if standards A and C have fulltones and B does not,
                            // fulltonesIndexList becomes [0, -1, 1].
                            fulltonesIndexList.Add(measuredFullToneList.Count - 1);
                            tWasFulltoneLoaded = true;
                        }
                    }
                }

                // Keeps fulltonesIndexList at one entry per standard, so Count - 1 below is always
                // the current standard's index.
                if (!tWasFulltoneLoaded)
                    fulltonesIndexList.Add(-1);

                // load standard spectrum
                IStandard tStandardMeas = tStandard;
                // Uses the master standard's spectrum when the standard has none for the slot.
                if (!tStandard.GetHasSpectrumMeasCollection(slot))
                    tStandardMeas = tStandard.MasterStandard;
                if (tStandardMeas != null)
                {
                    var tMeasEnum = tStandardMeas.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
                    if (tMeasEnum.MoveNext())
                    {
                        ISpectrumMeas tMeas = tMeasEnum.Current;
                        measuredStandardList.Add(tMeas);
                        // For example, if B among A, B, C has no spectrum, measuredStandardList
                        // holds A and C and this list holds [0, 2].
                        measuredStandardIndexList.Add(fulltonesIndexList.Count - 1);
                    }
                }
            }

            // No measured standard aborts the assignment; a partial set only sets a warning and
            // continues with the standards that were measured.
            if (measuredStandardList.Count == 0)
            {
                warning = string.Format(LiteralsResx.StandardWithMissingMeasForCurrentGeometry, CustomizedLiterals.Standard);
                return null;
            }
            else if (measuredStandardList.Count != standards.Count)
            {
                warning = string.Format(LiteralsResx.StandardWithMissingMeasForCurrentGeometry, CustomizedLiterals.Standard);
            }

            // Create color assignment
            ColorAssignment tColorAssement = new ColorAssignment(measuredFullToneList.Count, measuredStandardList.Count, measuredColoredSampleList.Count);

            // copy samples into color assignment
            int i = 0;
            // Samples are copied in measurement order, and only the first over-white and
            // over-black spectra of each are used.
            foreach (var tmeas in measuredColoredSampleList)
            {
                var tEnum = tmeas.OverWhiteSpectrum.SpectrumEnum;
                if (tEnum.MoveNext())
                    ((ColorAssignmentFulltone)tColorAssement.Samples[i]).SpectrumOverWhite = tEnum.Current.YData;

                tEnum = tmeas.OverBlackSpectrum.SpectrumEnum;
                if (tEnum.MoveNext())
                    ((ColorAssignmentFulltone)tColorAssement.Samples[i]).SpectrumOverBlack = tEnum.Current.YData;
                i++;
            }

            // copy fulltones into color assignment
            i = 0;
            // Fulltone slots line up with measuredFullToneList, which is what the indexes in
            // fulltonesIndexList point into.
            foreach (var tmeas in measuredFullToneList)
            {
                var tEnum = tmeas.OverWhiteSpectrum.SpectrumEnum;
                if (tEnum.MoveNext())
                    tColorAssement.FullTones[i].SpectrumOverWhite = tEnum.Current.YData;

                tEnum = tmeas.OverBlackSpectrum.SpectrumEnum;
                if (tEnum.MoveNext())
                    tColorAssement.FullTones[i].SpectrumOverBlack = tEnum.Current.YData;
                i++;
            }

            // copy standards into color assignment
            i = 0;
            foreach (var tmeas in measuredStandardList)
            {
                var tEnum = tmeas.OverWhiteSpectrum.SpectrumEnum;
                if (tEnum.MoveNext())
                    ((ColorAssignmentFulltone)tColorAssement.Standards[i]).SpectrumOverWhite = tEnum.Current.YData;

                tEnum = tmeas.OverBlackSpectrum.SpectrumEnum;
                if (tEnum.MoveNext())
                    ((ColorAssignmentFulltone)tColorAssement.Standards[i]).SpectrumOverBlack = tEnum.Current.YData;
                // Goes through the standards index to look up the fulltone, so with [0, 2] and [0,
                // -1, 1] the second measured standard gets fulltone 1.
                tColorAssement.Standards[i].FulltoneIndex = fulltonesIndexList[measuredStandardIndexList[i]];
                i++;
            }

            // calculate
            tColorAssement.AssignColors();

            // Create return list
            IList<Object> tRet = new List<object>();

            // The list holds objects because each sample yields either a standard, found through
            // measuredStandardIndexList, or a localized error text when StandardIndex is negative.
            foreach (var tSample in tColorAssement.Samples)
            {
                if (tSample.StandardIndex >= 0)
                    tRet.Add(standards[measuredStandardIndexList[tSample.StandardIndex]]);
                else
                    tRet.Add(Literals.Instance.GetLiteral(ColorAssignment.GetError(tSample.Error)));
            }
            // An assignment error takes precedence over a warning, and either one replaces the
            // missing-measurement warning set earlier.
            if (tColorAssement.Error > 0)
                warning = Literals.Instance.GetLiteral(ColorAssignment.GetError(tColorAssement.Error));
            else if (tColorAssement.Warning > 0)
                warning = Literals.Instance.GetLiteral(ColorAssignment.GetWarning(tColorAssement.Warning));
            return tRet;
        }
    }
}
