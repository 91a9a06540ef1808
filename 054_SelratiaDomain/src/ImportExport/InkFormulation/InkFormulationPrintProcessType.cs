/*
 * Maps print process names from ink formulation data to the domain PrintProcess values. Six
 * instances register themselves by code in a static table, with Unknown taking the empty code.
 * Lookup by code never returns null: a null, empty or unrecognised code resolves to Unknown.
 * ToString gives back the code, so an instance can be written out and read back.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.InkFormulation
{
    public class InkFormulationPrintProcessType
    {
        /// <summary>
        /// Declared before the instances so it already exists when their constructors call Add.
        /// </summary>
        private static readonly Dictionary<String, InkFormulationPrintProcessType> Dictionary = new Dictionary<String, InkFormulationPrintProcessType>();

        /// <summary>
        /// Registered under "", so an empty code resolves to Unknown directly rather than through
        /// the fallback.
        /// </summary>
        public static readonly InkFormulationPrintProcessType Unknown = new InkFormulationPrintProcessType("", PrintProcess.Unknown);
        public static readonly InkFormulationPrintProcessType Offset = new InkFormulationPrintProcessType("Offset", PrintProcess.Offset);
        public static readonly InkFormulationPrintProcessType Gravure = new InkFormulationPrintProcessType("Gravure", PrintProcess.Gravure);
        public static readonly InkFormulationPrintProcessType Flexo = new InkFormulationPrintProcessType("Flexo", PrintProcess.Flexo);
        public static readonly InkFormulationPrintProcessType Screen = new InkFormulationPrintProcessType("Screen", PrintProcess.Screen);
        /// <summary>
        /// The key contains a space and is compared ordinally, so "UV Cured" matches but "UVCured"
        /// or "uv cured" fall back to Unknown.
        /// </summary>
        public static readonly InkFormulationPrintProcessType UvCured = new InkFormulationPrintProcessType("UV Cured", PrintProcess.UvCured);

        private InkFormulationPrintProcessType(String inkFormulationCode, PrintProcess process)
        {
            InkFormulationCode = inkFormulationCode;
            Process = process;
            Dictionary.Add(inkFormulationCode, this);
        }

        public String InkFormulationCode { get; }
        public PrintProcess Process { get; }

        public override String ToString()
        {
            return InkFormulationCode;
        }

        public static InkFormulationPrintProcessType FromInkFormulationCodeOrDefault(String inkFormulationCode)
        {
            // Null becomes "", which is Unknown's key. For example, "Flexo" yields Flexo and
            // "Letterpress" yields Unknown.
            return Dictionary.TryGetValue(inkFormulationCode ?? "", out var ppt) ? ppt : Default();
        }

        public static InkFormulationPrintProcessType Default()
        {
            return Unknown;
        }
    }
}
