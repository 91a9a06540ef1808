/*
 * Maps surface type codes from ink formulation data to domain SampleTechnologyType values. Coated
 * and Uncoated register themselves by code in a static table. Lookup falls back to Coated for a
 * null or unrecognised code. The code itself is private and never exposed.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.InkFormulation
{
    public class InkFormulationSubstrateType
    {
        /// <summary>
        /// Declared before the instances so it already exists when their constructors call Add.
        /// </summary>
        private static readonly Dictionary<String, InkFormulationSubstrateType> Dictionary = new Dictionary<String, InkFormulationSubstrateType>();

        public static readonly InkFormulationSubstrateType Coated = new InkFormulationSubstrateType("Coated", SampleTechnologyType.DiffuseScatterer);
        public static readonly InkFormulationSubstrateType Uncoated = new InkFormulationSubstrateType("Uncoated", SampleTechnologyType.UncoatedPaper);

        private String IfsxSurfaceTypeCode { get; }
        public SampleTechnologyType TechnologyType { get; }


        private InkFormulationSubstrateType(String ifsxSurfaceTypeCode, SampleTechnologyType technologyType)
        {
            Check.ArgumentNullCheck(ifsxSurfaceTypeCode, nameof(ifsxSurfaceTypeCode), ".ctor");
            Check.ArgumentNullCheck(technologyType, nameof(technologyType), ".ctor");

            IfsxSurfaceTypeCode = ifsxSurfaceTypeCode;
            TechnologyType = technologyType;

            Dictionary.Add(IfsxSurfaceTypeCode, this);
        }

        /// <summary>
        /// Returns the technology type's display name rather than the code, so this text is not
        /// necessarily a key that FromIfsxCodeOrDefault accepts.
        /// </summary>
        public override String ToString()
        {
            return TechnologyType.DisplayName;
        }

        public static InkFormulationSubstrateType Default()
        {
            return Coated;
        }

        public static InkFormulationSubstrateType FromIfsxCodeOrDefault(String ifsxCode)
        {
            // Null becomes "", which is not registered. For example, "Uncoated" yields Uncoated,
            // and null, "" or "uncoated" yield Coated.
            return Dictionary.TryGetValue(ifsxCode ?? "", out var st) ? st : Default();
        }
    }
}
