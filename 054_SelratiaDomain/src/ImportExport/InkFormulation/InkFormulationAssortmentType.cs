/*
 * Maps assortment codes from ink formulation data to a fixed set of instances. Each instance adds
 * itself to a static lookup table when it is built, keyed by its code. The lookup falls back to
 * Unknown for any code that is not registered.
 */
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.InkFormulation
{
    public class InkFormulationAssortmentType
    {
        /// <summary>
        /// Must stay above the instances: static fields initialise in textual order, so moving it
        /// below them would leave it null when their constructors call Add.
        /// </summary>
        private static readonly Dictionary<String, InkFormulationAssortmentType> Dictionary = new Dictionary<String, InkFormulationAssortmentType>();

        public static readonly InkFormulationAssortmentType Unknown = new InkFormulationAssortmentType("");
        public static readonly InkFormulationAssortmentType OnlyOverWhite = new InkFormulationAssortmentType("SingleReflectanceTransparent");
        public static readonly InkFormulationAssortmentType OverWhiteAndOverBlack = new InkFormulationAssortmentType("OverLightOverDark");

        private String IfsxId { get; }


        private InkFormulationAssortmentType(String ifsxId)
        {
            Check.ArgumentNullCheck(ifsxId, nameof(ifsxId), ".ctor");

            IfsxId = ifsxId;

            Dictionary.Add(IfsxId, this);
        }

        public override String ToString()
        {
            return IfsxId;
        }

        public static InkFormulationAssortmentType Default()
        {
            return Unknown;
        }

        public static InkFormulationAssortmentType FromIfsxCodeOrDefault(String id)
        {
            // Null becomes "", which is Unknown's own key. For example, "OverLightOverDark" yields
            // OverWhiteAndOverBlack, and any unregistered code yields Unknown.
            return Dictionary.TryGetValue(id ?? "", out var assortmentType) ? assortmentType : Default();
        }
    }
}
