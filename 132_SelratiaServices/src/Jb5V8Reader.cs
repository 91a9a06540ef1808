/*
 * Parses a byte array in the jb5 v8 layout into a Jb5Descriptor that holds a Jb5Job. Convert moves
 * through the buffer with a single cursor (currentIndex), passed by ref to each section's
 * Initialize, so the sections must be read in a fixed order: header, header-to-samples transition,
 * samples, substrates, colorants, colorant sets and footer. After parsing, InitializeJb5Job sorts
 * the parsed samples into substrates, targets, breakdowns and simple trials, and
 * InitializeJb5Descriptor copies the footer's group names. Cancellation is polled after sections
 * and after each item, and a cancel is reported through the progress sink. A non-empty debug path
 * makes Serialize dump every section to text files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.ImportExport.Jb5.Model;
using Selratia.Services.Interfaces;

namespace
    // ReSharper disable once CheckNamespace
    Selratia.Services.ImportExport.Jb5.V8
{
    /// <summary>
    /// Keeps no per-call state of its own, but each Convert call overwrites the interpreter's
    /// default spectrum condition before parsing.
    /// </summary>
    public class Jb5V8Reader : IJb5V8Reader
    {
        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// Passed to every Jb5V8Sample created by Convert, after Convert has set its default
        /// spectrum condition.
        /// </summary>
        private readonly IJb5SpectrumConditionInterpreter jb5SpectrumConditionInterpreter;

        public Jb5V8Reader(IColibriLoggerSingleton log, IJb5SpectrumConditionInterpreter jb5SpectrumConditionInterpreter)
        {
            this.log = log;
            this.jb5SpectrumConditionInterpreter = jb5SpectrumConditionInterpreter;
        }

        /// <summary>
        /// Convert play-time jb5 data to compute-time data
        /// </summary>
        /// <param name="jobName">job name: typically the base name of the file containing jb5 data</param>
        /// <param name="data">jb5 data</param>
        /// <param name="defaultJb5SpectrumCondition">spectrum condition applied to jb5 if extracted spectrum condition is unknown/unsupported/ambigous</param>
        /// <param name="progress">progress used for ui progress report and user info feedback</param>
        /// <param name="debugSerialisationPath">a path for debug purpose: if filled, jb5 data is serialized there, nothing is serialized if left empty</param>
        /// <param name="ct">enables to handle a cancellation request asynchronously:
        ///  - if cancelling occurred during conversion: display user info; conversion aborted</param>
        /// <returns>converted data - null if conversion aborted</returns>
        public Jb5Descriptor Convert(string jobName, byte[] data, Jb5SpectrumCondition defaultJb5SpectrumCondition, IProgress<ProgressInformation> progress, string debugSerialisationPath, CancellationToken ct)
        {
            // Must run before any sample is constructed, because the same interpreter instance is
            // handed to every Jb5V8Sample below.
            jb5SpectrumConditionInterpreter.SetDefaultJb5SpectrumCondition(defaultJb5SpectrumCondition);
            string theJobName = jobName; //for CodeCoverage & log5net (define this variable since associated expression cannot be more than 63 chars length)
            Jb5V8Descriptor jb5V8Descriptor = new Jb5V8Descriptor(log, jobName);
            // Byte offset shared by every Initialize call. Each call reads from this offset and
            // leaves it just past its own section, so the calls below must follow the order of the
            // data layout.
            int currentIndex = 0;
            log.DebugFormat("{0}: start extraction of header", theJobName);
            jb5V8Descriptor.Header.Initialize(data, ref currentIndex);
            jb5V8Descriptor.HeaderToSamplesTransition.Initialize(data, ref currentIndex);
            // The first cancellation check comes only after the header and the transition are
            // read. A cancel returns null, and no partially built descriptor is handed back.
            if (HasBeenCancelled(ct, progress))
            {
                return null;
            }

            // The deduced version decides where the sample count is stored. Version 1 reads a
            // master sample followed by a transition that carries the count of the other samples.
            // Version 2 carries the count in the header-to-samples transition itself. Any other
            // value ends the conversion with null.
            switch (jb5V8Descriptor.HeaderToSamplesTransition.DeducedVersion)
            {
                case 1:
                    {
                        log.DebugFormat("{0} (v8.1): start extraction of master sample ", theJobName);
                        // The master sample becomes the first entry of Samples, so in version 1 a
                        // count of N other samples yields N+1 samples in total.
                        Jb5V8Sample masterSample = new(this.log, jb5SpectrumConditionInterpreter);
                        masterSample.Initialize(data, ref currentIndex);
                        jb5V8Descriptor.Samples.Add(masterSample);

                        // This transition lies between the master sample and the others. Serialize
                        // writes it only when the deduced version is 1.
                        jb5V8Descriptor.V81MasterSampleToSampleTransition.Initialize(data, ref currentIndex);
                        log.DebugFormat("{0} (v8.1): start extraction of {1} sample(s)", theJobName, jb5V8Descriptor.V81MasterSampleToSampleTransition.NumberOfOtherSamples);
                        for (int i = 0; i < jb5V8Descriptor.V81MasterSampleToSampleTransition.NumberOfOtherSamples; i++)
                        {
                            Jb5V8Sample jb5V8Sample = new(this.log, jb5SpectrumConditionInterpreter);
                            jb5V8Sample.Initialize(data, ref currentIndex);
                            jb5V8Descriptor.Samples.Add(jb5V8Sample);
                            if (HasBeenCancelled(ct, progress))
                            {
                                return null;
                            }
                        }

                        break;
                    }
                case 2:
                    {
                        // A count of -1 is treated as a bad read and aborts the conversion with
                        // null before any sample is read.
                        if (-1 == jb5V8Descriptor.HeaderToSamplesTransition.NumberOfSamples)
                        {
                            log.ErrorFormat("{0} (v8.2): wrong number of samples read ({1})", theJobName, jb5V8Descriptor.HeaderToSamplesTransition.NumberOfSamples);
                            return null;
                        }

                        log.DebugFormat("{0} (v8.2): start extraction of {1} sample(s)", theJobName, jb5V8Descriptor.HeaderToSamplesTransition.NumberOfSamples);
                        // With a count of 0 the loop is skipped and reading continues directly
                        // with the substrates.
                        for (int i = 0; i < jb5V8Descriptor.HeaderToSamplesTransition.NumberOfSamples; i++)
                        {
                            Jb5V8Sample jb5V8Sample = new(this.log, jb5SpectrumConditionInterpreter);
                            jb5V8Sample.Initialize(data, ref currentIndex);
                            jb5V8Descriptor.Samples.Add(jb5V8Sample);
                            if (HasBeenCancelled(ct, progress))
                            {
                                return null;
                            }
                        }

                        break;
                    }
                default:
                    log.ErrorFormat("{0}: unsupported deduced version ({1})", theJobName, jb5V8Descriptor.HeaderToSamplesTransition.DeducedVersion);
                    return null;
            }

            // Substrates use the same Jb5V8Sample parser as samples but go into the separate
            // Substrates list. Their count comes from this transition.
            jb5V8Descriptor.SimpleTransition.Initialize(data, ref currentIndex);
            log.DebugFormat("{0}: start extraction of {1} substrate(s)", theJobName, jb5V8Descriptor.SimpleTransition.NumberOfCorrespondingElements);
            for (int i = 0; i < jb5V8Descriptor.SimpleTransition.NumberOfCorrespondingElements; i++)
            {
                Jb5V8Sample jb5V8Sample = new(this.log, jb5SpectrumConditionInterpreter);
                jb5V8Sample.Initialize(data, ref currentIndex);
                jb5V8Descriptor.Substrates.Add(jb5V8Sample);
                if (HasBeenCancelled(ct, progress))
                {
                    return null;
                }
            }

            log.DebugFormat("{0}: start extraction of substratesToColorantTransition", theJobName);

            // The transition is always read. The colorant loop runs only when its count is
            // positive.
            jb5V8Descriptor.SubstratesToColorantTransition.Initialize(data, ref currentIndex);

            if (jb5V8Descriptor.SubstratesToColorantTransition.NumberOfCorrespondingElements > 0)
            {
                log.DebugFormat("{0}: start extraction of {1} colorant(s)", theJobName,
                    jb5V8Descriptor.SubstratesToColorantTransition.NumberOfCorrespondingElements);
                for (int i = 0; i < jb5V8Descriptor.SubstratesToColorantTransition.NumberOfCorrespondingElements; i++)
                {
                    Jb5V8Colorant jb5V8Colorant = new(this.log);
                    jb5V8Colorant.Initialize(data, ref currentIndex);
                    jb5V8Descriptor.Colorants.Add(jb5V8Colorant);
                    if (HasBeenCancelled(ct, progress))
                    {
                        return null;
                    }
                }
            }

            log.DebugFormat("{0}: start extraction of colorantToColorantSetTransition", theJobName);

            // Same pattern as for colorants: the transition is always parsed, and the colorant
            // sets follow only for a positive count.
            jb5V8Descriptor.ColorantToColorantSetTransition.Initialize(data, ref currentIndex);

            if (jb5V8Descriptor.ColorantToColorantSetTransition.NumberOfCorrespondingElements > 0)
            {
                log.DebugFormat("{0}: start extraction of {1} colorant set(s)", theJobName,
                    jb5V8Descriptor.ColorantToColorantSetTransition.NumberOfCorrespondingElements);
                for (int i = 0; i < jb5V8Descriptor.ColorantToColorantSetTransition.NumberOfCorrespondingElements; i++)
                {
                    Jb5V8ColorantSetDescriptor jb5V8ColorantSetDescriptor = new(this.log);
                    jb5V8ColorantSetDescriptor.Initialize(data, ref currentIndex);
                    jb5V8Descriptor.ColorantSetDescriptors.Add(jb5V8ColorantSetDescriptor);
                    if (HasBeenCancelled(ct, progress))
                    {
                        return null;
                    }
                }
            }

            log.DebugFormat("{0}: start extraction of footer", theJobName);
            jb5V8Descriptor.Footer.Initialize(data, ref currentIndex);
            // A mismatch between the cursor and the buffer length is only logged, and the parsed
            // result is still converted. For example, 10 unread trailing bytes leave currentIndex
            // at data.Length - 10.
            if (currentIndex != data.Length)
            {
                log.ErrorFormat("{0} not completely parsed: currentIndex={1}, data.Length={2}", theJobName, currentIndex, data.Length);
            }
            log.DebugFormat("{0}: extraction done", theJobName);

            // This is the last cancellation check. Once past it, building the job runs to the end
            // regardless of the token.
            if (HasBeenCancelled(ct, progress))
            {
                return null;
            }

            // The debug dump happens before the job is built, so the files exist even if
            // InitializeJb5Job later throws on an out-of-range tint level.
            if (!string.IsNullOrEmpty(debugSerialisationPath))
            {
                Serialize(theJobName, debugSerialisationPath, jb5V8Descriptor);
            }

            Jb5Job jb5Job = InitializeJb5Job(progress, theJobName, jb5V8Descriptor);
            if (null == jb5Job)
            {
                log.Error("jb5Job is  null");
                return null;
            }

            log.DebugFormat("{0}: job initialized", theJobName);

            // The descriptor wraps the job and takes the custom group names from the parsed
            // footer.
            return InitializeJb5Descriptor(jb5Job, jb5V8Descriptor);
        }

        /// <summary>
        /// Polls the token without throwing. On a cancel it reports first and then returns true, so
        /// each caller only has to return null.
        /// </summary>
        private bool HasBeenCancelled(CancellationToken ct, IProgress<ProgressInformation> progress)
        {
            if (!ct.IsCancellationRequested)
            {
                return false;
            }

            ReportCancellation(progress);
            return true;
        }

        private void ReportCancellation(IProgress<ProgressInformation> progress)
        {
            log.Info("Import cancelled by User");
            // Reports a Cancelled entry with a resource text and progress values 0, 100 and 100.
            progress.Report(new ProgressInformation(LiteralsResx.IMPORT_CANCELLED_BY_USER, ProgressInfoType.Cancelled, 0, 100, 100));
        }

        /// <summary>
        /// Relies on Contains, which uses the equality of Jb5SpectrumCondition. Conditions that
        /// compare equal are kept once, in the order they were first seen.
        /// </summary>
        private static void AddToJb5JobSpectrumConditionsIfNew(Jb5Job jb5Job, Jb5SpectrumCondition jb5SpectrumCondition)
        {
            if (!jb5Job.SpectrumConditions.Contains(jb5SpectrumCondition))
            {
                jb5Job.SpectrumConditions.Add(jb5SpectrumCondition);
            }
        }

        /// <summary>
        /// Only non-blank footer group names replace the values that Jb5Descriptor starts with.
        /// </summary>
        private static Jb5Descriptor InitializeJb5Descriptor(Jb5Job jb5Job, Jb5V8Descriptor jb5V8Descriptor)
        {
            Jb5Descriptor jb5Descriptor = new Jb5Descriptor
            {
                Jb5Job = jb5Job
            };

            InitializeFromStringIfValueDefined(ref jb5Descriptor.CustomPropertyGroup1Name, jb5V8Descriptor.Footer.CustomPropertyGroup1Name);
            InitializeFromStringIfValueDefined(ref jb5Descriptor.CustomPropertyGroup2Name, jb5V8Descriptor.Footer.CustomPropertyGroup2Name);
            InitializeFromStringIfValueDefined(ref jb5Descriptor.CustomPropertyGroup3Name, jb5V8Descriptor.Footer.CustomPropertyGroup3Name);

            return jb5Descriptor;
        }

        /// <summary>
        /// Works in three passes. Substrates come first, so measurements can later find them by
        /// name. Samples without a referenced target become targets. Samples with a referenced
        /// target are then attached to those targets as breakdown or simple trials. The target pass
        /// must finish first, because the third pass can only find targets that have already been
        /// added.
        /// </summary>
        private Jb5Job InitializeJb5Job(IProgress<ProgressInformation> progress, string jobName, Jb5V8Descriptor jb5V8Descriptor)
        {
            Jb5Job jb5Job = new Jb5Job();
            jb5Job.Name = jobName;

            foreach (Jb5V8Sample jb5V8Substrate in jb5V8Descriptor.Substrates)
            {
                log.DebugFormat("Add {0} as substrate: id={1}, type={2} ", jb5V8Substrate.Name, jb5V8Substrate.Id, jb5V8Substrate.SampleType.DisplayName);
                Jb5Substrate jb5Substrate = new Jb5Substrate();
                // The sequence is the substrate's position in the list: 0 for the first, 1 for the
                // second, and so on.
                jb5Substrate.Sequence = jb5Job.Substrates.Count;
                InitializeJb5SampleFromJb5V8Sample(jb5Substrate.SampleData, jb5V8Substrate, jb5Job);
                jb5Job.Substrates.Add(jb5Substrate);
            }

            foreach (Jb5V8Sample sample in jb5V8Descriptor.Samples)
            {
                if (sample.HasAReferencedTarget())
                {
                    continue;
                }

                log.DebugFormat("Add {0} as target: id={1}, type={2} ", sample.Name, sample.Id, sample.SampleType.DisplayName);
                // If several samples share a target id, the first one is kept and later ones are
                // logged and skipped. Each of their spectrum conditions is still collected below.
                if (null == jb5Job.Targets.FirstOrDefault(t => t.SampleData.Id == sample.Id))
                {
                    Jb5Target jb5Target = new Jb5Target();
                    InitializeJb5SampleFromJb5V8Sample(jb5Target.SampleData, sample, jb5Job);
                    jb5Job.Targets.Add(jb5Target);
                }
                else
                {
                    log.DebugFormat("target with id {0} ({1}) already processed -> ignoring", sample.ReadableId, sample.Id);
                }


                AddToJb5JobSpectrumConditionsIfNew(jb5Job, sample.SpectrumCondition);
            }

            foreach (Jb5V8Sample sample in jb5V8Descriptor.Samples)
            {
                if (!sample.HasAReferencedTarget())
                {
                    continue;
                }

                log.DebugFormat("Try to Add {0}: id={1}, type={2} ", sample.Name, sample.Id, sample.SampleType.DisplayName);
                // Matches the measurement's ReferencedTargetId against the target ids. A
                // measurement with no matching target is logged and dropped.
                Jb5Target jb5Target = jb5Job.Targets.FirstOrDefault(t => t.SampleData.Id == sample.ReferencedTargetId);
                if (null == jb5Target)
                {
                    log.ErrorFormat("!no target found for measurement with id {0} - expected targetId: {1}!", sample.Id, sample.ReferencedTargetId);
                    continue;
                }
                log.DebugFormat("measurement with id {0} fits to target '{1}'", sample.Id, jb5Target.SampleData.Name);

                // If the target's specular geometry rejects the measurement's geometry, the
                // measurement is skipped. The reason is logged and sent to progress as user info,
                // and processing of the remaining samples continues.
                if (!jb5Target.SampleData.SpectrumCondition.SpecularGeometry.CanAccept(sample.SpectrumCondition.SpecularGeometry))
                {
                    StringBuilder infoBuilder = new();

                    infoBuilder.AppendLine(string.Format(LiteralsResx.Sample0SkippedIncompatibleSpectrumConditionsWithItsAssociatedTarget1,
                        sample.Name, jb5Target.SampleData.Name));
                    infoBuilder.AppendLine($"  \"{jb5Target.SampleData.Name}\":  {jb5Target.SampleData.SpectrumCondition}");
                    infoBuilder.AppendLine($"  \"{sample.Name}\":  {sample.SpectrumCondition}");

                    var info = infoBuilder.ToString();

                    log.Error(info);

                    progress.Report(new ProgressInformation(info));
                }
                else
                {
                    AddToJb5JobSpectrumConditionsIfNew(jb5Job, sample.SpectrumCondition);

                    // The substrate is matched by exact name with LastOrDefault, so when names
                    // repeat the last substrate wins and its ReferenceCounter counts one more
                    // user. A blank or unmatched name leaves AssociatedSubstrate null.
                    string substrateName = sample.GetValueOfPropertyNamed("Substrate");
                    Jb5Substrate jb5Substrate = null;
                    if (!string.IsNullOrWhiteSpace(substrateName))
                    {
                        jb5Substrate = jb5Job.Substrates.LastOrDefault(s => s.SampleData.Name.Equals(substrateName));
                        if (null != jb5Substrate)
                        {
                            jb5Substrate.ReferenceCounter++;
                        }
                    }

                    string tintLevel = sample.GetValueOfPropertyNamed("Tint Level");
                    string colorStandard = sample.GetValueOfPropertyNamed("Color Standard");
                    // A measurement becomes a breakdown entry only when both properties are
                    // non-blank and the tint level parses as an int. Otherwise it falls through to
                    // the simple trial path below, and an unparsable tint level is also logged as
                    // an error.
                    if (!string.IsNullOrWhiteSpace(tintLevel)
                        && !string.IsNullOrWhiteSpace(colorStandard))
                    {
                        if (int.TryParse(tintLevel, out int tintPercentage))
                        {
                            // Any tint level that parses marks the whole job as printing.
                            jb5Job.IsPrinting = true;
                            // Accepted range is 1 to 100 inclusive. A value of 0 or 101 throws
                            // ArgumentOutOfRangeException, which Convert does not catch.
                            if (tintPercentage <= 0
                                || 100 < tintPercentage)
                            {
                                string wrongTintLevelMessage = $" Wrong tint level read (not a valid percentage value): {tintPercentage}";
                                log.Error(wrongTintLevelMessage);
                                throw new ArgumentOutOfRangeException(wrongTintLevelMessage);
                            }

                            // Reuses the last breakdown on this target that has the same color
                            // standard. If that breakdown already holds this tint, a new breakdown
                            // is started instead of overwriting the entry. For example, two 50%
                            // trials for the same standard end up in two separate breakdowns.
                            Jb5BreakDown jb5BreakDown = jb5Target.Measurements.OfType<Jb5BreakDown>().ToList().LastOrDefault(b => b.ColorStandard.Equals(colorStandard));
                            if (null != jb5BreakDown
                                && jb5BreakDown.Measurements.ContainsKey(tintPercentage))
                            {
                                //never happen on actual scenarios - but don't want to crash if encountered :
                                jb5BreakDown = null;
                            }
                            if (null == jb5BreakDown)
                            {
                                jb5BreakDown = new Jb5BreakDown
                                {
                                    ColorStandard = colorStandard
                                };

                                // A breakdown's sequence is its position among the target's
                                // measurements, and every trial inside it copies that sequence.
                                jb5BreakDown.Sequence = jb5Target.Measurements.Count;
                                jb5Target.Measurements.Add(jb5BreakDown);
                            }

                            log.DebugFormat("Add {0} as breakdown: id={1}, type={2}", sample.Name, sample.Id, sample.SampleType.DisplayName);
                            Jb5Trial jb5Trial = new Jb5Trial();
                            InitializeJb5SampleFromJb5V8Sample(jb5Trial.SampleData, sample, jb5Job);
                            jb5Trial.Sequence = jb5BreakDown.Sequence;
                            jb5Trial.AssociatedSubstrate = jb5Substrate;
                            // Trials are keyed by tint percentage. The continue keeps the sample
                            // from also being added as a simple trial.
                            jb5BreakDown.Measurements[tintPercentage] = jb5Trial;
                            continue;
                        }

                        log.ErrorFormat("cannot convert  \"{0}\" to int", tintLevel);
                    }
                    log.DebugFormat("Add {0} as measurement: id={1}, type={2}", sample.Name, sample.Id, sample.SampleType.DisplayName);

                    Jb5Trial jb5SimpleTrial = new()
                    {
                        AssociatedSubstrate = jb5Substrate
                    };

                    InitializeJb5SampleFromJb5V8Sample(jb5SimpleTrial.SampleData, sample, jb5Job);
                    // A simple trial's sequence is its position among the target's measurements,
                    // counted alongside breakdowns. For example, a simple trial added after two
                    // breakdowns gets sequence 2.
                    jb5SimpleTrial.Sequence = jb5Target.Measurements.Count;
                    jb5Target.Measurements.Add(jb5SimpleTrial);
                    log.DebugFormat("measurement with id {0} {1} fits to target '{2}'", jb5SimpleTrial.SampleData.Id, jb5SimpleTrial.Sequence, jb5Target.SampleData.Name);
                }
            }

            return jb5Job;
        }

        /// <summary>
        /// The spectrum is copied into a new array by ToArray, while the spectrum condition object
        /// is assigned as is. Group values are taken only when non-blank. The job-level flag is
        /// ORed, so one flagged sample sets it and later samples never clear it.
        /// </summary>
        private static void InitializeJb5SampleFromJb5V8Sample(Jb5SampleData sampleData, Jb5V8Sample jb5V8Sample, Jb5Job jb5Job)
        {
            sampleData.Id = jb5V8Sample.Id;
            sampleData.Name = jb5V8Sample.Name;
            sampleData.Spectrum = jb5V8Sample.Spectrum.ToArray();
            sampleData.SpectrumCondition = jb5V8Sample.SpectrumCondition;
            sampleData.Date = jb5V8Sample.Date;
            sampleData.IsFromPantoneLive = jb5V8Sample.IsFromPantoneLive();

            InitializeFromStringIfValueDefined(ref sampleData.CustomPropertyGroup1Value, jb5V8Sample.Group1);
            InitializeFromStringIfValueDefined(ref sampleData.CustomPropertyGroup2Value, jb5V8Sample.Group2);
            InitializeFromStringIfValueDefined(ref sampleData.CustomPropertyGroup3Value, jb5V8Sample.Group3);

            jb5Job.ContainsPantoneLiveSamples |= sampleData.IsFromPantoneLive;
        }

        /// <summary>
        /// Writes one text file per section into serialisationPath. Each file is named from the job
        /// name, a section suffix and, for lists, the item index. StreamWriter overwrites any
        /// existing file with the same name.
        /// </summary>
        private static void Serialize(string name, string serialisationPath, Jb5V8Descriptor jb5V8Descriptor)
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-Header.txt")))
            {
                jb5V8Descriptor.Header.Serialize(writer);
            }

            using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-TransitionHeaderToSample.txt")))
            {
                jb5V8Descriptor.HeaderToSamplesTransition.Serialize(writer);
            }

            // The master-to-sample transition exists only for version 1, so its file is written
            // only in that case.
            if (1 == jb5V8Descriptor.HeaderToSamplesTransition.DeducedVersion)
            {
                using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-Jb5V81MasterSampleToSampleTransition.txt")))
                {
                    jb5V8Descriptor.V81MasterSampleToSampleTransition.Serialize(writer);
                }
            }

            for (int i = 0; i < jb5V8Descriptor.Samples.Count; i++)
            {
                using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-Sample" + i + ".txt")))
                {
                    jb5V8Descriptor.Samples[i].Serialize(writer);
                }
            }

            using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-SamplesToSubstratesTransition.txt")))
            {
                jb5V8Descriptor.SimpleTransition.Serialize(writer);
            }

            for (int i = 0; i < jb5V8Descriptor.Substrates.Count; i++)
            {
                using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-Substrate" + i + ".txt")))
                {
                    jb5V8Descriptor.Substrates[i].Serialize(writer);
                }
            }

            using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-SubstratesToColorantTransition.txt")))
            {
                jb5V8Descriptor.SubstratesToColorantTransition.Serialize(writer);
            }

            // Colorant files and the colorant-to-colorant-set transition file are written only
            // when the colorant count is positive, even though that transition is always parsed.
            if (jb5V8Descriptor.SubstratesToColorantTransition.NumberOfCorrespondingElements > 0)
            {
                for (int i = 0; i < jb5V8Descriptor.Colorants.Count; i++)
                {
                    using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-Colorant" + i + ".txt")))
                    {
                        jb5V8Descriptor.Colorants[i].Serialize(writer);
                    }
                }

                using (
                    StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-ColorantToColorantSetTransition.txt")))
                {
                    jb5V8Descriptor.ColorantToColorantSetTransition.Serialize(writer);
                }
            }

            // Colorant set files are written only for a positive colorant set count, mirroring the
            // parsing loop.
            if (jb5V8Descriptor.ColorantToColorantSetTransition.NumberOfCorrespondingElements > 0)
            {
                for (int i = 0; i < jb5V8Descriptor.ColorantSetDescriptors.Count; i++)
                {
                    using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-ColorantSetDescriptor" + i + ".txt")))
                    {
                        jb5V8Descriptor.ColorantSetDescriptors[i].Serialize(writer);
                    }
                }
            }

            using (StreamWriter writer = new StreamWriter(Path.Combine(serialisationPath, name + "-Footer.txt")))
            {
                jb5V8Descriptor.Footer.Serialize(writer);
            }
        }

        /// <summary>
        /// A null, empty or whitespace value leaves the target unchanged, so existing defaults
        /// survive blank input.
        /// </summary>
        private static void InitializeFromStringIfValueDefined(ref string stringToSet, string stringValue)
        {
            if (!string.IsNullOrWhiteSpace(stringValue))
            {
                stringToSet = stringValue;
            }
        }
    }
}
