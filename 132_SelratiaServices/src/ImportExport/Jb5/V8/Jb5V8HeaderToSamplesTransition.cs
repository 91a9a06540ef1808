/*
 * Works out which of two layouts sits between the header and the samples and, for the second
 * layout, how many samples follow. It looks ahead for a marker byte without moving the index, then
 * consumes the transition bytes for the layout found. Unknown layouts log an error and throw
 * Jb5NoSampleException carrying the job name.
 */
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8HeaderToSamplesTransition : Jb5V8Base
    {
        private readonly List<byte> skippedValues0 = new();
        private readonly string jobName;

        public Jb5V8HeaderToSamplesTransition(IColibriLoggerSingleton log, string jobName) : base(log)
        {
            this.jobName = jobName;
        }

        /// <summary>
        /// 1 or 2 after a successful Initialize; -1 before it runs or when the layout is not
        /// recognised.
        /// </summary>
        public int DeducedVersion { get; private set; } = -1;

        /// <summary>
        /// Set only for layout 2; with layout 1 it stays -1, so -1 here means no count was read.
        /// </summary>
        public int NumberOfSamples { get; private set; } = -1;

        public void Initialize(byte[] data, ref int index)
        {
            var transitionLength = -1;

            // Scans up to 20 bytes ahead for the first byte equal to 8 and records its offset
            // without moving index. An 8 at offset 10 with none before it gives 10, but an earlier
            // 8 at offset 3 gives 3 and falls to the default case.
            for (var i = 0; i < 20; i++)
                if (8 == data[index + i])
                {
                    transitionLength = i;
                    break;
                }

            switch (transitionLength)
            {
                case 10:
                    DeducedVersion = 1;
                    AddBytesTo(skippedValues0, 6, data, ref index);
                    break;
                // Layout 2 skips 8 bytes and then reads the sample count as a 16-bit value.
                case 14:
                    DeducedVersion = 2;
                    AddBytesTo(skippedValues0, 8, data, ref index);
                    NumberOfSamples = ExtractInt16(data, ref index);
                    break;
                // Any other offset, including no 8 within the first 20 bytes, logs an error and
                // then stops the import of this job by throwing.
                default:
                    DeducedVersion = -1;
                    AddBytesTo(skippedValues0, transitionLength, data, ref index);
                    var m = $"Unsupported transitionLength {transitionLength}";
                    Log.Error(m);
                    throw new Jb5NoSampleException(jobName);
            }
        }

        /// <summary>
        /// NumberOfSamples is written even for layout 1, where it prints -1.
        /// </summary>
        public override void Serialize(TextWriter file)
        {
            Serialize(file, nameof(DeducedVersion), DeducedVersion);
            Serialize(file, skippedValues0);
            Serialize(file, "numberOfSamples", NumberOfSamples);
        }
    }
}
