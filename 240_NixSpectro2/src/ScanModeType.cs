/*
 * Defines a fixed set of scan-mode entries, each pairing an id, display text read on each call and
 * a ScanMode; each entry registers itself by id when built so lookups can find it, and unknown ids
 * fall back to Undefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NixUniversalSDK;

namespace NixSpectro2
{
    public class ScanModeType
    {
        /// <summary>
        /// Must stay above the entries: static fields initialize in textual order, and each
        /// constructor adds to this dictionary.
        /// </summary>
        private static readonly Dictionary<string, ScanModeType> AllElementsDictionary = new Dictionary<string, ScanModeType>();
        public static readonly ScanModeType Undefined = new ScanModeType("NA", () => TextRes.NA, ScanMode.Undefined);
        public static readonly ScanModeType M0 = new ScanModeType("M0", () => TextRes.M0, ScanMode.Single);
        public static readonly ScanModeType M1 = new ScanModeType("M1", () => TextRes.M1, ScanMode.TriplicateMean);
        public static readonly ScanModeType M2 = new ScanModeType("M2", () => TextRes.M2, ScanMode.TriplicateSD);

        /// <summary>
        /// Undefined is left out, so users choose only among the three real modes.
        /// </summary>
        public static readonly IReadOnlyCollection<ScanModeType> UserOptions = [M0, M1, M2];

        public string Id { get; }

        private Func<string> LiteralDelegate { get; }

        public ScanMode ScanMode { get; }

        private ScanModeType(string id, Func<string> literalDelegate, ScanMode scanMode)
        {
            Id = id;
            LiteralDelegate = literalDelegate;
            // A repeated id makes Add throw during static initialization.
            AllElementsDictionary.Add(Id, this);
            ScanMode = scanMode;
        }

        public override string ToString() => DisplayName;
        public string DisplayName => LiteralDelegate().Trim();

        /// <summary>
        /// Unknown ids such as "M3" yield Undefined, but a null id throws instead.
        /// </summary>
        public static ScanModeType FromIdOrDefault(string id)
            => AllElementsDictionary.TryGetValue(id, out ScanModeType element) ? element : Default();

        public static ScanModeType Default()
        {
            return Undefined;
        }
    }
}
